/*
 * Shows a car heat history report for a Derby in a window with print, close and refresh buttons.
 * The Derby passed to the constructor becomes the report's source and is also kept so that the
 * refresh button can call OnDerbyCompleted on it. When the constructor gets null, no report source
 * is set and refresh does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DerbyDay.Library;

namespace DerbyDay
{
    /// <summary>
    /// Interaction logic for CarReportDialog.xaml
    /// </summary>
    public partial class CarReportDialog : Window
    {
        #region Fields

        /// <summary>
        /// Stays null when the constructor receives null, which turns the refresh handler into a
        /// no-op.
        /// </summary>
        private Derby mDerby = null;

        #endregion

        #region Constructors

        public CarReportDialog(Derby derby) {
            InitializeComponent();
            if (derby != null)
            {
                mDerby = derby;
                rptCar.ReportSource = derby;
            }
        }

        #endregion

        #region Events

        private void btnPrint_Click(object sender, RoutedEventArgs e) {
            try
            {
                // Prints the report with page numbers under the title "Car Heat History"; any
                // exception from building or printing is shown in a message box instead of leaving
                // the click handler.
                DerbyDay.Reports.PrintFlowDoc.PrintWithPageNumbers(rptCar.GetReport(), "Car Heat History");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "An unexpected error occurred");
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btnShowResults_Click(object sender, RoutedEventArgs e) {
            // reload the report (might have changed)
            if (mDerby!=null)
                mDerby.OnDerbyCompleted();
        }

        #endregion

    }
}
