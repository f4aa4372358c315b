/*
 * Attached property that makes a ListView's auto-width GridView columns share whatever width its
 * fixed columns leave. Setting Stretch hooks the list's Loaded and SizeChanged events, and both
 * handlers call SetColumnWidths. The first pass records the columns whose Width is NaN (auto) and
 * stores that list in the ListView's Tag, so later passes still know those columns after their
 * widths have become numbers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DerbyDay
{
    public class ListViewColumns :  DependencyObject
    {
        /// <summary>
        /// Setting the value runs OnCoerceStretch, which wires the resize handlers and passes the
        /// bool through unchanged.
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.RegisterAttached("Stretch", typeof(bool), typeof(ListViewColumns),
            new UIPropertyMetadata(true, null, OnCoerceStretch));
        public static bool GetStretch(DependencyObject obj)
        {
            return (bool)obj.GetValue(StretchProperty);
        }
        public static void SetStretch(DependencyObject obj, bool value)
        {
            obj.SetValue(StretchProperty, value);
        }

        public static object OnCoerceStretch(DependencyObject source, object value)
        {
            ListView box= source as ListView;
            // Attaching the property to anything other than a ListView throws ArgumentException.
            if (box == null)
            {
                throw new System.ArgumentException("ListView expected");
            }

            box.Loaded += new RoutedEventHandler(lv_Loaded);
            box.SizeChanged += new SizeChangedEventHandler(lv_SizeChanged);
            return value;
        }

        static void lv_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListView vlist = sender as ListView;
            // Size changes before the first load are skipped; lv_Loaded does the first pass.
            if (vlist.IsLoaded)
            {
                SetColumnWidths(vlist);
            }
        }

        static void lv_Loaded(object sender, RoutedEventArgs e)
        {
            ListView vlist = sender as ListView;
            SetColumnWidths(vlist);
        }

        static void SetColumnWidths(ListView listView)
        {
            // The Tag holds the auto-column list from an earlier pass; anything else there reads
            // as null and is overwritten below.
            List<GridViewColumn> autoSizedColumns = listView.Tag as List<GridViewColumn>;
            double fixedWidth = 0;
            // pickup the gridview
            GridView gv = listView.View as GridView;
            if (gv != null)
            {
                if (autoSizedColumns == null)
                {
                    autoSizedColumns = new List<GridViewColumn>();
                    foreach(GridViewColumn gvc in gv.Columns)
                    {
                        if (double.IsNaN(gvc.Width))
                        {
                            autoSizedColumns.Add(gvc);
                        }
                        else
                        {
                            fixedWidth += gvc.ActualWidth;
                        }
                    }
                }
                else
                {
                    // Later passes rely on the cached list, since the auto columns now have
                    // numeric widths and the NaN test would miss them.
                    foreach (GridViewColumn gvc in gv.Columns)
                    {
                        if (!autoSizedColumns.Contains(gvc))
                        {
                            fixedWidth += gvc.ActualWidth;
                        }
                    }
                }
                foreach (GridViewColumn gvc in autoSizedColumns)
                {
                    // Example: a list 600 wide with fixed columns totalling 200 and two auto
                    // columns gives (600 - 200) / 2 = 200, so each auto column is set to 190; a
                    // share under 10 leaves the column untouched.
                    double newWidth = (listView.ActualWidth - fixedWidth) / autoSizedColumns.Count;
                    if (newWidth >= 10)
                    {
                        gvc.Width = newWidth - 10;
                    }
                    
                }
                listView.Tag = autoSizedColumns;
            }
        }   
    }
}
