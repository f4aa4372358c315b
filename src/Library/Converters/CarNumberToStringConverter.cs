/*
 * WPF binding converter that shows a Car's number after a '#', so car 7 reads "#7", and shows "-"
 * when the bound value is null.
 */
using System;
using System.Windows.Data;

namespace DerbyDay.Library.Converters
{
    [ValueConversion(typeof(Car), typeof(string))] 
    public class CarNumberToStringConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                Car c = value as Car;
                return string.Format("#{0}", c.Number);
            }
            return "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter; writing a value back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
