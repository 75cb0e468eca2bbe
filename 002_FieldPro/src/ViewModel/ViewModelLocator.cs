/*
 * Points the service locator at SimpleIoc.Default, registers the dialog service and nineteen view
 * model types, and exposes each view model through a property that views can bind to. All
 * registration happens in the constructor. Each property then asks ServiceLocator.Current for its
 * type, and SimpleIoc builds the instance on first request, injecting the registered
 * IDialogService into constructors that take one, such as V2LogoViewModel's. Later requests return
 * that same instance. In design mode the dialog service is registered only if absent, while at run
 * time it is registered without that check.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using FieldPro.Interfaces;
using FieldPro.Services;

namespace FieldPro.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// See http://www.mvvmlight.net
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // This must run before any property getter, because every getter resolves through
            // ServiceLocator.Current, which this call binds to SimpleIoc.Default.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // IsInDesignModeStatic is true when a visual designer, not the running application,
            // creates the locator.
            if (ViewModelBase.IsInDesignModeStatic)
            {
                // Create design time view services and models
                if (!SimpleIoc.Default.IsRegistered<IDialogService>())
                    SimpleIoc.Default.Register<IDialogService, DialogService>();
            }
            else
            {
                // Create run time view services and models
                SimpleIoc.Default.Register<IDialogService, DialogService>();
                // SimpleIoc accepts the same interface and class registered a second time.
                SimpleIoc.Default.Register<IDialogService, DialogService>();
            }
            // Registering a class without a factory defers construction until the first
            // GetInstance call. A view model whose constructor needs IDialogService is therefore
            // built only after that interface is registered above, whatever the registration order
            // below.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<MonitorViewModel>();
            SimpleIoc.Default.Register<StatusTabViewModel>();
            SimpleIoc.Default.Register<AuxIOTabViewModel>();
            SimpleIoc.Default.Register<WaveformsViewModel>();
            SimpleIoc.Default.Register<EventLogsViewModel>();
            SimpleIoc.Default.Register<DNPValuesViewModel>();
            SimpleIoc.Default.Register<DNPProfileMgmtViewModel>();
            SimpleIoc.Default.Register<FirmwareUpdateViewModel>();
            SimpleIoc.Default.Register<PolarViewModel>();
            SimpleIoc.Default.Register<RMSSetupViewModel>();
            SimpleIoc.Default.Register<SetSerialViewModel>();
            SimpleIoc.Default.Register<EnableCloseViewModel>();
            SimpleIoc.Default.Register<AboutViewModel>();
            SimpleIoc.Default.Register<TCPSetupViewModel>();
            SimpleIoc.Default.Register<RetrieveSettingsFromStringViewModel>();
            SimpleIoc.Default.Register<FFTViewModel>();
            SimpleIoc.Default.Register<V2LogoViewModel>();
            SimpleIoc.Default.Register<ARTTestViewModel>();
        }

        /// <summary>
        /// Each getter resolves on every access instead of caching in a field. SimpleIoc hands back
        /// the same default instance each time, so all bindings to Main share one view model.
        /// </summary>
        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }


        public MonitorViewModel Monitor
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MonitorViewModel>();
            }
        }

        /// <summary>
        /// Exposed as Status although the type is StatusTabViewModel; bindings refer to this
        /// property name, so renaming it would break them.
        /// </summary>
        public StatusTabViewModel Status
        {
            get
            {
                return ServiceLocator.Current.GetInstance<StatusTabViewModel>();
            }
        }

        public AuxIOTabViewModel AuxIO
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AuxIOTabViewModel>();
            }
        }

        /// <summary>
        /// Exposed as Waves for WaveformsViewModel; bindings must use this shorter name.
        /// </summary>
        public WaveformsViewModel Waves
        {
            get
            {
                return ServiceLocator.Current.GetInstance<WaveformsViewModel>();
            }
        }

        public EventLogsViewModel EventLogs
        {
            get
            {
                return ServiceLocator.Current.GetInstance<EventLogsViewModel>();
            }
        }

        public DNPValuesViewModel DNPValues
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DNPValuesViewModel>();
            }
        }
        /// <summary>
        /// The property name spells Profiles in the plural, unlike the type name, and bindings must
        /// use this spelling.
        /// </summary>
        public DNPProfileMgmtViewModel DNPProfilesMgmt
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DNPProfileMgmtViewModel>();
            }
        }

        public RMSSetupViewModel RMSSetup
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RMSSetupViewModel>();
            }
        }

   
        public FirmwareUpdateViewModel FirmwareUpdate
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FirmwareUpdateViewModel>();
            }
        }
        public PolarViewModel Polar
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PolarViewModel>();
            }
        }

        public SetSerialViewModel SetSerial
        {
            get
            {
                return ServiceLocator.Current.GetInstance<SetSerialViewModel>();
            }
        }

        public EnableCloseViewModel EnableClose
        {
            get
            {
                return ServiceLocator.Current.GetInstance<EnableCloseViewModel>();
            }
        }

        public AboutViewModel About
        {
            get
            {
                return ServiceLocator.Current.GetInstance<AboutViewModel>();
            }
        }

        public TCPSetupViewModel TCPSetup
        {
            get
            {
                return ServiceLocator.Current.GetInstance<TCPSetupViewModel>();
            }
        }

        public RetrieveSettingsFromStringViewModel RetrieveSettingsFromString
        {
            get
            {
                return ServiceLocator.Current.GetInstance<RetrieveSettingsFromStringViewModel>();
            }
        }

        public FFTViewModel FFT
        {
            get
            {
                return ServiceLocator.Current.GetInstance<FFTViewModel>();
            }
        }

        /// <summary>
        /// Every request returns the same V2LogoViewModel, so its RTU, HC and custom text persist
        /// between uses of this property, including the last read result.
        /// </summary>
        public V2LogoViewModel V2Logo
        {
            get
            {
                return ServiceLocator.Current.GetInstance<V2LogoViewModel>();
            }
        }

        /// <summary>
        /// ARTTestViewModel is registered last, but construction is deferred, so registration order
        /// does not affect when or how it is built.
        /// </summary>
        public ARTTestViewModel ARTTest
        {
            get
            {
                return ServiceLocator.Current.GetInstance<ARTTestViewModel>();
            }
        }

        /// <summary>
        /// The method has no body; calling it leaves every registration and every instance already
        /// built in SimpleIoc.Default.
        /// </summary>
        public static void Cleanup()
        {
        }
    }
}
