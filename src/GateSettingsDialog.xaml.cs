using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;

namespace DerbyDay
{
    /// <summary>
    /// Edits the gate settings in place; OK saves them, Cancel reloads the saved values.
    /// </summary>
    public partial class GateSettingsDialog : Window
    {
        public GateSettingsDialog()
        {
            InitializeComponent();
            // The names are listed before the selection is bound, so the stored name is found.
            cboParity.ItemsSource = Enum.GetNames(typeof(Parity));
            cboParity.SetBinding(ComboBox.SelectedItemProperty, new SettingsBindingExtension("ComParity"));
            cboStopBits.ItemsSource = Enum.GetNames(typeof(StopBits));
            cboStopBits.SetBinding(ComboBox.SelectedItemProperty, new SettingsBindingExtension("ComStopBits"));
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.Save();
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.Reload();
            DialogResult = false;
        }
    }
}
