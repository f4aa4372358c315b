/*
 * A window that shows the derby's standings report and prints it with page numbers. When the derby
 * already has a winner, it offers a button that calls the derby's completion handling.
 */
namespace DerbyDay {
    using System;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows;
    using DerbyDay.Library;
    using DerbyDay.Reports;

    public partial class StandingsDialog : Window {
        /// <summary>
        /// Reference to derby
        /// </summary>
        private Derby mDerby;

        /// <summary>
        /// Create new standings dialog.
        /// </summary>
        public StandingsDialog(Derby derby) {
            InitializeComponent();
            
            // With a null derby the report gets no source and mDerby stays unset, so the
            // show-results click then does nothing.
            if (derby != null) {
                mDerby = derby;
                rptStandings.ReportSource = derby.Standings;

                // The results button is only ever made visible here; otherwise it keeps the
                // visibility the XAML gives it.
                if (derby.Winner != null) {
                    btnShowResults.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Print button clicked
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e) {
            try {
                FlowDocument report = rptStandings.GetReport();

                PrintFlowDoc.PrintWithPageNumbers(report, "Standings");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "An unexpected error occurred");
            }
        }

        /// <summary>
        /// Close button clicked.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Show results clicked.
        /// </summary>
        private void btnShowResults_Click(object sender, RoutedEventArgs e) {
            if (mDerby != null) {
                mDerby.OnDerbyCompleted();
            }
        }
    }
}
