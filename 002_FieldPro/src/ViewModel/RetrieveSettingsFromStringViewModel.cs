/*
 * Checks a pasted settings string and restores relay settings from it. The SettingsString setter
 * keeps the text after the last comma, checks it with CheckValidSettingsString and compares its
 * two-character version prefix with the API version. The result is stored in SettingsStringOK,
 * which enables LoadSettingsStringCommand. LoadSettingsString converts the hex payload to bytes,
 * passes them to RestoreIt, announces the new data and asks for the window to close.
 */
using WelviRen;
using FieldPro.Misc;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using RelayAPINS;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace FieldPro.ViewModel
{
    public class RetrieveSettingsFromStringViewModel : FPViewModelBase
    {
        // settings string is in 3 parts, 2 chars for API version, data in hex, 32 chars for check sum
        private string settingsString;

        #region Command Properties

        public RelayCommand LoadSettingsStringCommand { get; private set; }

        #endregion

        #region Interface Properties
        private bool _settingsStringOK = false;
        public bool SettingsStringOK
        {
             get { return _settingsStringOK; }
             protected set
             {
                Set(() => SettingsStringOK, ref _settingsStringOK, value);
                // The command's CanExecute reads this property, so every change has to be pushed
                // to the command.
                LoadSettingsStringCommand.RaiseCanExecuteChanged();
             }
        }
        #endregion

        public RetrieveSettingsFromStringViewModel() : base (null)
        {
            LoadSettingsStringCommand =
                new RelayCommand(EventLogger.LogAction(LoadSettingsString), IsSettingsStringValid, true);
        }

        bool IsSettingsStringValid()
        {
            return SettingsStringOK;
        }
        #region Private Methods

        private string _settingsString;
        public string SettingsString 
        {
            get { return _settingsString; }
            set 
            { 
                if ( Set(() => SettingsString, ref _settingsString, value) )
                {
                    // Only the last comma-separated piece is checked, so any leading fields are
                    // dropped.
                    string[] s = value.Split(new[] { ',' });

                    if (s.Length != 0)
                        settingsString = s[s.Length - 1];
                    else
                        settingsString = value;

                    if (LanlaDexSettingsDataInterface.CheckValidSettingsString(settingsString))
                    {
                        // API string checks out OK.  Make sure the API versions match.
                        RelayAPI.GetAPIInfo((int)Info.Ver, out int apiVer);
                        // If the prefix is not a number, stringVer stays 0 and is compared as
                        // such.
                        _ = int.TryParse(settingsString.Substring(0, 2), out int stringVer);

                        if (apiVer != stringVer)
                        {
                            SettingsStringOK = false;
                            settingsString = "";
                            EventLogger.Write($"RetrieveSettingsFromString:  Mismatched API Version {apiVer} != {stringVer}");
                        }
                        else
                        {
                            EventLogger.Write($"RetrieveSettingsFromString:  Loaded settings string OK -> {value}");

                            // Everything looks OK
                            SettingsStringOK = true;
                        }
                    }
                    else
                    {
                        EventLogger.Write($"RetrieveSettingsFromString:  Loaded settings string Failed -> {value}");

                        // Something wrong missing delimiters or invalid checksum 
                        SettingsStringOK = false;
                        settingsString = "";
                    }
 
                }
            }
        }
        /// <summary>
        /// Parses the payload pair by pair as hex. With a 40-character string, 6 payload characters
        /// become 3 bytes and the rest of the BIGBUFSIZE buffer stays zero. An odd trailing
        /// character is ignored.
        /// </summary>
        private void LoadSettingsString()
        {
            // Drop the first 2 characters (API Version) and last 32 (checksum) that are not passed to API
            string xtractStr = settingsString.Substring(2, settingsString.Length - 34);

            // convert string of hex pairs back to byte array
            byte[] byteArray = new byte[RelayAPI.BIGBUFSIZE];
            CultureInfo provider = new CultureInfo("en-US");
            for (int i = 0; i < (xtractStr.Length / 2); i++)
            {
                if (!int.TryParse(xtractStr.Substring(i * 2, 2), NumberStyles.HexNumber, provider, out int num))
                {
                    // Any pair that is not hex aborts before RestoreIt, leaving the relay data and
                    // the window unchanged.
                    return;
                }
                byteArray[i] = (byte)num;

            }      
            
            //pass to API
            RelayAPI.RestoreIt(byteArray);
            
            // Mark the data as coming from the settings string
            IsDataFromFile = true;
            DataFromFileLabel = rm.GetString("lblDataFromString");
            // Tells other view models that the relay data in memory has changed.
            Messenger.Default.Send(new RelayDataWasUpdatedMessage());

            // Close the window
            SettingsStringOK = false;
            // Clearing the input after a load means the command cannot run again on the same
            // string.
            SettingsString = "";
            Messenger.Default.Send(new OpenCloseRetrieveSettingsFromStringWindowMessage(false, true));
        }
        #endregion

    }
}
