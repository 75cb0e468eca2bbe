using FieldPro.Interfaces;
using FieldPro.Misc;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using RelayAPINS;
using System.Collections.Generic;
using System.Windows;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// Base of every tab control. It registers for update messages at construction and must be
    /// cleaned up to unregister.
    /// </summary>
    public abstract class DynamicControl : FPViewModelBase
    {
        /// <summary>
        /// API Key to monitor for changes stored in a member for easy access to avoid frequenct reads
        /// </summary>
        protected readonly int _APIkey;

        protected string _controlName;

        private bool _valid = true;

        protected readonly string _helpMsg;

        private Dictionary<int, string> _longestOption;

        protected readonly bool _onlyShowV9orNewer;

        private Dictionary<int, string> _optionList;

        protected bool DEBUGCTRL;


        /// <summary>
        /// Command to be executed by when help button is clicked.
        /// </summary>
        public RelayCommand HelpButtonCommand { get; private set; }

        /// <summary>
        /// Public updates the control by reading the relay
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Used to block response to Update() if true.
        /// Used to avoid cyclic setting writes
        /// </summary>
        protected bool _isUpdating;

        /// <summary>
        /// Command to be executed by when control's button is clicked
        /// </summary>
        public RelayCommand ButtonCommand { get; protected set; }

        /// <summary>
        /// Valid/invalid flag
        /// </summary>
        public bool Valid
        {
            // Reports true when the test-mask read is nonzero. Controls marked V9-or-newer also
            // need the version read to return 0 and the version to be at least 9.
            get
            {
                if (RelayAPI.GetValue((ushort)CurAPIKey.KEY_TEST_MASK, out int test) == 0)
                {
                    if (_onlyShowV9orNewer)
                    {
                        return RelayAPI.GetValue((ushort)CurAPIKey.KEY_RELAY_SYSTEM_VERSION, out int _sysVer) == 0 && _sysVer >= 9 && _valid;
                    }
                    else
                    {
                        return _valid;
                    }
                }
                else
                {
                    return true;
                }

            }
            protected set
            {
                // The margin depends on Valid, so a change must also raise ParmsItemViewMargin.
                if (Set(() => Valid, ref _valid, value))
                {
                    RaisePropertyChanged("ParmsItemViewMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the control name
        /// </summary>
        public string ControlName
        {
            get { return _controlName; }
            protected set { Set(() => ControlName, ref _controlName, value); }
        }

        /// <summary>
        /// Options for dropdown controls
        /// </summary>
        public Dictionary<int, string> OptionList
        {
            get { return _optionList; }
            protected set { Set(() => OptionList, ref _optionList, value); }
        }
        /// <summary>
        /// Widest option for dropdown menus
        /// </summary>
        public Dictionary<int, string> LongestOption
        {
            get { return _longestOption; }
            protected set { Set(() => LongestOption, ref _longestOption, value); }
        }

        /// <summary>
        /// Public used by DynamicSettingsTab.xaml to determine whether to show the Name (e.g., 50P Pickup)
        /// </summary>
        public bool ShowName
        {
            get
            {
                // A null name hides the label. Buttons never show one.
                return _controlName != null && !IsButton;
            }
        }

        /// <summary>
        /// Public used by DynamicSettingsTab.xaml to determine whether to show Help button
        /// </summary>
        public bool ShowHelp
        {
            get
            {
                return _helpMsg != null;
            }
        }

        /// <summary>
        /// Public used by DynamicSettingsTab.xaml to set Checkbox margins
        /// </summary>
        public Thickness CheckBoxMargin
        {
            get
            {
                if (_controlName == null)
                {
                    return new Thickness(0, 5, 0, 0);

                }
                else
                {
                    return new Thickness(0, 0, 5, 0);
                }
            }
        }

        /// <summary>
        /// Public control margins
        /// </summary>
        public Thickness ParmsItemViewMargin
        {
            get
            {
                if (Valid)
                {
                    return new Thickness(10, 2, 10, 2);
                }
                else return new Thickness(10, 0, 10, 0);
            }
        }

        //Each child has to tell whether it is of given type


        /// <summary>
        /// Reports whether the control is a checkbox
        /// </summary>
        public virtual bool IsCheckBox { get { return false; } }

        /// <summary>
        /// Reports whethe the control is a dropdown
        /// </summary>
        public virtual bool IsDropDown { get { return false; } }

        /// <summary>
        /// Reports whether the control is a label
        /// </summary>
        public virtual bool IsLabel { get { return false; } }

        /// <summary>
        /// Reports whether the control is a textbox
        /// </summary>
        public virtual bool IsTextBox { get { return false; } }

        /// <summary>
        /// Reports whether the control is a button
        /// </summary>
        public virtual bool IsButton { get { return false; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">Name to display</param>
        /// <param name="helpMsg">Tooltip for help bubble, null to omit</param>
        /// <param name="APIkey">API key associated with the parameter; update() will be done when the parameter change is pushed to the relay</param>
        public DynamicControl(string controlName, string helpMsg, int APIkey, bool onlyShowV9orNewer = false, IDialogService dialogService = null) : base(dialogService)
        {
            _controlName = controlName;
            _helpMsg = helpMsg;
            _APIkey = APIkey;
            _onlyShowV9orNewer = onlyShowV9orNewer;

            Messenger.Default.Register<UpdateDynamicControlsMessage>(
                this,
                (message) => {
                    // The update is marshalled to the UI thread because it sets bound properties.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // The guard stops re-entry. Setters reached during Update see _isUpdating
                        // and skip their rebuild broadcasts.
                        if (!_isUpdating)
                        {
                            _isUpdating = true;
                            Update();
                            _isUpdating = false;
                        }
                    });
                });

            HelpButtonCommand = new RelayCommand(() =>
            {
                Messenger.Default.Send(new DisplayHelpMessage(_helpMsg, _controlName));
            });
            Messenger.Default.Unregister<UpdateStatusMessage>(this);
        }




        public override void Cleanup()
        {
            // Unregisters every message, so a discarded control stops updating and can be
            // collected.
            Messenger.Default.Unregister(this);

            base.Cleanup();
        }
    }
}
