/*
 * Handles the AddCar command for the registration panel by showing the car registration dialog and
 * then saving the derby.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DerbyDay.Library;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for ucRegistration.xaml
    /// </summary>
    public partial class ucRegistration : UserControl
    {
        private Derby mDerby;

        public ucRegistration(Derby derby)
        {
            InitializeComponent();
            mDerby = derby;

            CommandBinding addCarCmd = new CommandBinding(DerbyDayCommands.AddCar);
            addCarCmd.Executed += new ExecutedRoutedEventHandler(addCarCmd_Executed);
            this.CommandBindings.Add(addCarCmd);
        }

        private void addCarCmd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes, so Save runs after it; the dialog's
            // result is not checked, so the derby is saved even on cancel.
            new RegisterCar(mDerby) { Owner = Window.GetWindow(this) }.ShowDialog();
            mDerby.Save();
        }
    }
}
