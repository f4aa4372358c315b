// Stand-in for the update checker of Kjs AppLife Update, which no package registry serves. There
// is no update server: every check completes with a connect failure.
using System;
using System.ComponentModel;

namespace Kjs.AppLife.Update.Controller
{
    public delegate void CheckForUpdateCompletedEventHandler(object sender, CheckForUpdateCompletedEventArgs e);

    public class CheckForUpdateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public CheckForUpdateCompletedEventArgs(Exception error)
            : base(error, false, null)
        {
        }
    }

    public class UpdateController
    {
        public event CheckForUpdateCompletedEventHandler CheckForUpdateCompleted;

        internal void OnCheckForUpdateCompleted(CheckForUpdateCompletedEventArgs e)
        {
            if (CheckForUpdateCompleted != null)
                CheckForUpdateCompleted(this, e);
        }
    }
}
