using System;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using FieldPro.Misc;
using FieldPro.View;

namespace FieldPro
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // The splash screen that opened this window closes once it is shown.
            Loaded += (s, e) => Messenger.Default.Send(new OpenCloseSplashScreenWindowMessage(false));
            LocationChanged += (s, e) => KeepCenterPoint();
            SizeChanged += (s, e) => KeepCenterPoint();

            // Each dialog opens on its message; the dialog closes itself on the closing one.
            OpenOn<OpenCloseAboutWindowMessage, AboutView>();
            OpenOn<OpenCloseTCPSetupWindowMessage, TCPSetupView>();
            OpenOn<OpenCloseV2LogoWindowMessage, V2LogoView>();
            OpenOn<OpenCloseRMSSetupWindowMessage, RMSSetupView>();
            OpenOn<OpenCloseSetSerialWindowMessage, SetSerialView>();
            OpenOn<OpenCloseRetrieveSettingsFromStringWindowMessage, RetrieveSettingsFromStringView>();
            OpenOn<OpenCloseFirmwareUpdateWindowMessage, FirmwareUpdateView>();
            OpenOn<OpenCloseDNPProfileWindowMessage, DNPProfileMgmtView>();
            OpenOn<OpenCloseARTTestWindowMessage, ARTTestView>();
        }

        private void OpenOn<TMessage, TWindow>() where TMessage : OpenCloseWindowMessage where TWindow : Window, new()
        {
            Messenger.Default.Register<TMessage>(this, message =>
            {
                // Shown without blocking, so that a view model that asked for it from a task goes on
                // (the firmware upload shows its progress there); one window of a kind at a time.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (message.OpenWindow && !OwnedWindows.OfType<TWindow>().Any())
                    {
                        new TWindow { Owner = this }.Show();
                    }
                }));
            });
        }

        private void KeepCenterPoint()
        {
            GlobalSetup.MainWindowCenterPoint = new Point(Left + ActualWidth / 2, Top + ActualHeight / 2);
        }

        private void OnDNPValues(object sender, RoutedEventArgs e)
        {
            new DNPValuesView { Owner = this }.ShowDialog();
        }
    }
}
