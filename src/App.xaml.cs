/*
 * Before the main window is shown, this stores the first command-line argument under the ArgsPath
 * application property, which Window1 reads when it loads. It also subscribes a handler that
 * reacts to unhandled exceptions.
 */
using System;
using System.Linq;
using System.Windows;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            Xceed.Wpf.DataGrid.Licenser.LicenseKey = "YOUR-XCEED-LICENSE-KEY";

            if (e.Args != null && e.Args.Count() > 0)
            {
                Properties["ArgsPath"] = e.Args[0];
            }

            base.OnStartup(e);

            AppDomain.CurrentDomain.UnhandledException += 
                new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only IOException is acted on. It is reported as a finish line gate failure and the
            // gate setting is turned off, so Window1 drops any gate results that arrive
            // afterwards.
            if(e.ExceptionObject is System.IO.IOException)
            {
                MessageBox.Show(Application.Current.MainWindow, "Error communicating with finish line gate. Gate disabled.", 
                    "Derby Day!", MessageBoxButton.OK, MessageBoxImage.Hand);
                DerbyDay.Properties.Settings.Default.MicroWizGateEnabled = false;
            }
        }
    }
}
