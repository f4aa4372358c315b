/*
 * Shows a list of cars as a standings table. Setting ReportSource rebuilds a FlowDocument into the
 * viewer, and GetReport hands back that document. Rows follow the list order, so the caller's list
 * must already be sorted by standing. An average-time column appears only when some car has a
 * positive average time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DerbyDay.Reports
{
    /// <summary>
    /// Interaction logic for StandingsReport.xaml
    /// </summary>
    public partial class StandingsReport : UserControl
    {
        private List<Library.Car> mStandings;

        public StandingsReport()
        {
            InitializeComponent();
        }

        public List<Library.Car> ReportSource
        {
            get
            {
                return mStandings;
            }
            set
            {
                // A null source is ignored, leaving the previous list and document in place.
                if( value != null )
                {
                    this.mStandings = value;
                    this.rptViewer.Document = generateStandingsReport(value);
                }
            }
        }

        public FlowDocument GetReport()
        {
            if (this.rptViewer.Document != null)
                return this.rptViewer.Document;
            else
                return null;
        }

        private FlowDocument generateStandingsReport(List<Library.Car> standings)
        {
            // Should we show average time?
            bool showTime = false;
            // One positive average is enough to add the column for every car, so cars without a
            // time then show 0.
            foreach (Library.Car car in standings)
            {
                if (car.AverageElapsedTime > 0.0)
                {
                    showTime = true;
                    break;
                }
            }

            FlowDocument doc = new FlowDocument();
            // Fixed page width, in WPF device-independent units.
            doc.PageWidth = 740;
            Paragraph p = new Paragraph( new Run( "Derby Standings" ) );
            // FindResource throws if the style key is not found in the control's resources.
            p.Style = (Style) this.FindResource("rptHeaderStyle");
            doc.Blocks.Add(p);

            Table tbl = new Table();
            tbl.BorderBrush = Brushes.LightGray;
            tbl.BorderThickness = new Thickness(1);
            tbl.CellSpacing = 10;
            tbl.Background = Brushes.White;
            tbl.Columns.Add(new TableColumn());
            tbl.Columns.Add(new TableColumn());
            tbl.Columns.Add(new TableColumn());
            tbl.Columns.Add(new TableColumn());
            tbl.Columns.Add(new TableColumn());
            // The column count, header cells, row cells and ColumnSpan below all depend on
            // showTime and must stay in step, giving 5 or 6 columns.
            if( showTime )
                tbl.Columns.Add(new TableColumn());
            tbl.Columns[0].Width = new GridLength(100, GridUnitType.Pixel);
            // Only the name column sizes to its content; the others are 100 pixels wide.
            tbl.Columns[1].Width = new GridLength(1, GridUnitType.Auto);
            tbl.Columns[2].Width = new GridLength(100, GridUnitType.Pixel);
            tbl.Columns[3].Width = new GridLength(100, GridUnitType.Pixel);
            tbl.Columns[4].Width = new GridLength(100, GridUnitType.Pixel);
            if( showTime )
                tbl.Columns[5].Width = new GridLength(100, GridUnitType.Pixel);

            TableRow row;
            TableRowGroup grp = new TableRowGroup();

            row = new TableRow();
            row.Style = (Style) this.FindResource("tblHeaderStyle");
            row.Cells.Add(new TableCell(new Paragraph(new Run("Place"))));
            row.Cells.Add(new TableCell(new Paragraph(new Run("Name"))));
            row.Cells.Add(new TableCell(new Paragraph(new Run("Den"))));
            row.Cells.Add(new TableCell(new Paragraph(new Run("Heats"))));
            row.Cells.Add(new TableCell(new Paragraph(new Run("Points"))));
            if( showTime )
                row.Cells.Add(new TableCell(new Paragraph(new Run("Avg Time"))));
            grp.Rows.Add(row);

            // A black row whose single cell spans all columns, with tiny font and line height,
            // draws a thin rule under the header.
            row = new TableRow();
            row.Background = Brushes.Black;
            TableCell hdrBorder = new TableCell();
            hdrBorder.ColumnSpan = (showTime ? 6 : 5);
            hdrBorder.FontSize = 0.1;
            hdrBorder.LineHeight = 0.1;
            hdrBorder.BorderThickness = new Thickness(1);
            row.Cells.Add(hdrBorder);
            grp.Rows.Add(row);

            for (int i=0;i<standings.Count;i++)
            {
                Library.Car car = standings[i];
                row = new TableRow();
                // Even indexes, i.e. first, third and fifth places, get a gray band.
                if (i % 2 == 0)
                    row.Background = Brushes.LightGray;
                row.Style = (Style) this.FindResource("tblCarStyle");
                // Place is the one-based list position and is not computed from points, so tied
                // cars still get distinct places.
                row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", i + 1)))));
                row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0} (#{1})", car.Name, car.Number))) { TextAlignment = TextAlignment.Left }));
                // The den is shown by its enum name; a value with no name prints blank.
                row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", System.Enum.GetName(typeof(Library.ScoutDen), car.Den))))));
                row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", car.RaceCount)))));
                row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", car.Points)))));
                if (showTime)
                    row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", car.AverageElapsedTime)))));
                grp.Rows.Add(row);
            }
            tbl.RowGroups.Add(grp);
            doc.Blocks.Add(tbl);
            return doc;
        }
    }
}
