// Stand-in for the update display control of Kjs AppLife Update, which no package registry
// serves. There is no update server: StartUpdateCheck completes, on the UI thread, with an error
// whose inner WebException is a ConnectFailure.
using System;
using System.Net;
using System.Windows.Controls;
using Kjs.AppLife.Update.Controller;

namespace Kjs.AppLife.Update.Wpf
{
    public class UpdateDisplay : Control
    {
        private UpdateController mUpdateController = new UpdateController();

        public UpdateController UpdateController
        {
            get { return mUpdateController; }
        }

        public void StartUpdateCheck()
        {
            WebException noServer = new WebException("There is no update server.", WebExceptionStatus.ConnectFailure);
            Dispatcher.BeginInvoke(new Action(() => mUpdateController.OnCheckForUpdateCompleted(
                new CheckForUpdateCompletedEventArgs(new InvalidOperationException("The update check failed.", noServer)))));
        }
    }
}
