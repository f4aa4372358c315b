/*
 * Builds a printable heat history for every registered car and shows it in rptViewer. Setting
 * ReportSource to a derby stores it and immediately regenerates the FlowDocument, so the viewer is
 * rebuilt on every non-null assignment. Each car gets a bold heading followed by a table. The
 * table has one row per heat the car raced in and one column per lane, and each cell names the car
 * in that lane with its finishing place and optional time. GetReport hands back whatever document
 * the viewer currently holds.
 */
namespace DerbyDay.Reports
{
    #region [ usings ]

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    using DerbyDay.Library;

    #endregion

    /// <summary>
    /// Interaction logic for CarReport.xaml
    /// </summary>
    public partial class CarReport : UserControl
    {
        #region [ fields ]

        private Derby mDerby;

        #endregion

        #region [ Constructor ]

        public CarReport()
        {
            this.InitializeComponent();
        }

        #endregion

        #region [ properties ]

        /// <summary>
        /// Gets or sets the report's data source (sets rptViewer.Document to the generated report)
        /// </summary>
        public Derby ReportSource
        {
            get
            {
                return mDerby;
            }
            set
            {
                // A null assignment is ignored, so the previous derby and its generated document
                // stay in place.
                if (value != null)
                {
                    this.mDerby = value;
                    this.rptViewer.Document = generateCarReport(value);
                }
            }
        }

        #endregion

        #region [ Public methods ]

        /// <summary>
        /// Gets the XAML document that holds this report
        /// </summary>
        /// <returns>Report as XAML format in FlowDocument object</returns>
        public FlowDocument GetReport()
        {
            // Null comes back when the viewer holds no document, for example before any derby has
            // been assigned.
            if (this.rptViewer.Document != null)
            {
                return this.rptViewer.Document;
            }

            return null;
        }

        #endregion
        
        #region [ private methods ]

        /// <summary>
        /// The result is the "Car Heat History" title followed, for each car in
        /// derby.RegisteredCars order, by a heading paragraph and its heat table. Heats are visited
        /// in derby.Heats order.
        /// </summary>
        private FlowDocument generateCarReport(Derby derby)
        {
            FlowDocument fd = new FlowDocument();
            fd.PageWidth = 750;

            Paragraph reportTitle = new Paragraph(new Run("Car Heat History"));
            reportTitle.Style = (Style)this.FindResource("rptHeaderStyle");
            fd.Blocks.Add(reportTitle);

            Paragraph carTitle;
            Table heatTable;

            foreach (Car car in derby.RegisteredCars)
            {
                // For example, a car named Bolt with number 7 gets the heading "Bolt (#7)".
                carTitle = new Paragraph(new Run(string.Format("{0} (#{1})", car.Name, car.Number)));
                carTitle.FontSize = 20;
                carTitle.FontWeight = System.Windows.FontWeights.Bold;
                carTitle.Margin = new Thickness(0, 30, 0, 8);
                fd.Blocks.Add(carTitle);

                heatTable = new Table();
                heatTable.Columns.Add(new TableColumn());        // heat number column

                // The table has one column per track lane plus the heat number column, so a 4-lane
                // track gives 5 columns.
                for (int i = 0; i < derby.Track.LaneCount; i++)
                {
                    heatTable.Columns.Add(new TableColumn());
                }

                heatTable.Columns[0].Width = new GridLength(50, GridUnitType.Pixel);
                heatTable.Margin = new Thickness(10, 0, 0, 0);

                #region [ Table Headings ]
                TableRow headRow = new TableRow();
                headRow.Background = Brushes.DarkGray;
                headRow.Foreground = Brushes.WhiteSmoke;
                headRow.FontSize = 14;
                headRow.FontWeight = FontWeights.Bold;
                headRow.Cells.Add(new TableCell(new Paragraph(new Run("Heat #"))));
                // Lane labels are 1-based, so the headings run from "Lane #1" to "Lane #N".
                for (int i = 1; i <= derby.Track.LaneCount; i++)
                {
                    headRow.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("Lane #{0}", i)))) { TextAlignment = TextAlignment.Center });
                }

                TableRowGroup heatsGroup = new TableRowGroup();
                heatsGroup.Rows.Add(headRow);
                #endregion

                Race race;
                TableRow dataRow;

                foreach (Heat heat in derby.Heats)
                {
                    race = heat.LookupRace(car);        // find the race this car participated in for this heat (if any)

                    // A heat in which the car did not race adds no row, so a car that has not
                    // raced shows only the heading row.
                    if (race != null)
                    {
                        dataRow = new TableRow();

                        // Even-numbered heats are shaded. The Background is a local value, so in
                        // WPF it takes precedence over any background set by tblCarStyle.
                        if (heat.Number % 2 == 0)
                        {
                            dataRow.Background = Brushes.LightGray;
                        }

                        dataRow.Style = (Style)this.FindResource("tblCarStyle");
                        dataRow.Cells.Add(new TableCell(new Paragraph(new Run(heat.Number.ToString()))));

                        // Cells follow race.Lanes in order, so the number of cells comes from the
                        // race rather than from Track.LaneCount.
                        foreach (Lane lane in race.Lanes)
                        {
                            if (lane.Participant != null)
                            {
                                // The car being reported appears by name and every other car by
                                // its number. In both cases the text is followed by the result,
                                // the suffix from IntOrdinalConverter.GetOrdinal and the elapsed
                                // time text.
                                if (lane.Participant == car)
                                {
                                    // highlight selected car by putting its name in the table cell
                                    dataRow.Cells.Add(new TableCell(new Paragraph(new Run(
                                                       string.Format("{0} - {1}{2}{3}",
                                                                     lane.Participant.Name,
                                                                     lane.Result,
                                                                     Library.Converters.IntOrdinalConverter.GetOrdinal(lane.Result),
                                                                     getElapsedTime(lane))))) { TextAlignment = TextAlignment.Center });
                                }
                                else
                                {
                                    // use this car's number
                                    dataRow.Cells.Add(new TableCell(new Paragraph(new Run(
                                                       string.Format("#{0} - {1}{2}{3}",
                                                                     lane.Participant.Number,
                                                                     lane.Result,
                                                                     Library.Converters.IntOrdinalConverter.GetOrdinal(lane.Result),
                                                                     getElapsedTime(lane))))) { TextAlignment = TextAlignment.Center });
                                }
                            }
                            else
                            {
                                // no one participated in this lane
                                dataRow.Cells.Add(new TableCell(new Paragraph(new Run("-"))) { TextAlignment = TextAlignment.Center });
                            }
                        }

                        heatsGroup.Rows.Add(dataRow);
                    }
                }

                // Each car's table is appended right after that car's heading paragraph.
                heatTable.RowGroups.Add(heatsGroup);
                fd.Blocks.Add(heatTable);
            }

            return fd;
        }

        private string getElapsedTime(Lane lane)
        {
            // An elapsed time of zero means no time is shown, so nothing is added after the place.
            if ((lane.ElapsedTime == 0))
            {
                return string.Empty;
            }

            // Other times are rounded to four decimals with a leading space, so 3.14159 becomes "
            // (3.1416)".
            return string.Format(" ({0})", Math.Round(lane.ElapsedTime, 4));
        }

        #endregion

    }
}
