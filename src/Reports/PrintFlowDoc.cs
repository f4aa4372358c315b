/*
 * Prints a FlowDocument after the user picks a printer, sizing its paginator to the printable area
 * and printing through a wrapper. The wrapper forwards page count, size and source to the
 * document's own paginator. For each page asked for, it lays a centered "Page n" text over the
 * foot of the original page.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace DerbyDay.Reports
{
    /// <summary>
    /// Prints a report with a page number at the foot of each page.
    /// </summary>
    public static class PrintFlowDoc
    {
        /// <summary>
        /// Shows the print dialog, then prints the document with the description as the job name.
        /// </summary>
        public static void PrintWithPageNumbers(FlowDocument document, string description)
        {
            PrintDialog dialog = new PrintDialog();
            // ShowDialog returns a nullable bool, so cancel or close (false or null) prints
            // nothing.
            if (dialog.ShowDialog() != true)
                return;

            DocumentPaginator paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            // Set before printing so the document is split into pages of the printable size and
            // the footer positions use that size.
            paginator.PageSize = new Size(dialog.PrintableAreaWidth, dialog.PrintableAreaHeight);
            dialog.PrintDocument(new PageNumberPaginator(paginator), description);
        }

        /// <summary>
        /// Hands on the pages of another paginator, each with its number drawn at the foot.
        /// </summary>
        private class PageNumberPaginator : DocumentPaginator
        {
            private DocumentPaginator mPaginator;

            public PageNumberPaginator(DocumentPaginator paginator)
            {
                mPaginator = paginator;
            }

            public override DocumentPage GetPage(int pageNumber)
            {
                DocumentPage page = mPaginator.GetPage(pageNumber);

                DrawingVisual footer = new DrawingVisual();
                using (DrawingContext context = footer.RenderOpen())
                {
                    // pageNumber is zero-based, so page 0 is labelled "Page 1".
                    FormattedText text = new FormattedText(string.Format("Page {0}", pageNumber + 1),
                        CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, Brushes.Black, 1.0);
                    // x centers the text, e.g. an 816-wide page and 40-wide text give x = 388; y
                    // puts the text's bottom 10 units above the page's bottom edge.
                    context.DrawText(text, new Point((page.Size.Width - text.Width) / 2, page.Size.Height - text.Height - 10));
                }

                ContainerVisual visual = new ContainerVisual();
                visual.Children.Add(page.Visual);
                // Added after the page so the footer is drawn on top of it.
                visual.Children.Add(footer);
                return new DocumentPage(visual, page.Size, page.BleedBox, page.ContentBox);
            }

            public override bool IsPageCountValid
            {
                get { return mPaginator.IsPageCountValid; }
            }

            public override int PageCount
            {
                get { return mPaginator.PageCount; }
            }

            public override Size PageSize
            {
                get { return mPaginator.PageSize; }
                set { mPaginator.PageSize = value; }
            }

            public override IDocumentPaginatorSource Source
            {
                get { return mPaginator.Source; }
            }
        }
    }
}
