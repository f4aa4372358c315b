using System.Windows;

namespace DerbyDay
{
    /// <summary>
    /// Announces the winning car, which is its DataContext.
    /// </summary>
    public partial class WinnerDialog : Window
    {
        public WinnerDialog()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
