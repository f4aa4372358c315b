/*
 * Edits the Derby supplied as the window's DataContext. The lane count and elimination points
 * boxes are locked once any heat exists. OK saves the derby and closes the window. Cancel closes
 * it without calling Save.
 */
namespace DerbyDay
{
    #region [ usings ]

    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for DerbyConfigDialog.xaml
    /// </summary>
    public partial class DerbyConfigDialog : Window
    {
        public DerbyConfigDialog()
        {
            this.InitializeComponent();
        }

        #region [ Event handlers ]

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the DataContext is not a Derby, the cast gives null and both boxes keep their
            // current enabled state.
            Library.Derby derby = this.DataContext as Library.Derby;

            if (derby != null)
            {
                //Track cannot be updated after races have been run
                txtLaneCount.IsEnabled = (derby.Heats.Count == 0);
                txtEliminationPoints.IsEnabled = (derby.Heats.Count == 0);
            }
        }

        private void txtSelectAll_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as Library.Derby).Save();
            // Save runs first, so the derby is written before the window goes away.
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

    }
}
