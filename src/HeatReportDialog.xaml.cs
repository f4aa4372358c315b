using System.Windows;
using DerbyDay.Library;

namespace DerbyDay
{
    /// <summary>
    /// Shows the lineup of a heat: the car in each lane of each race.
    /// </summary>
    public partial class HeatReportDialog : Window
    {
        public HeatReportDialog(Heat heat)
        {
            InitializeComponent();
            DataContext = heat;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
