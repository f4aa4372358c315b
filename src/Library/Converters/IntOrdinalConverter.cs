using System;
using System.Windows.Data;

namespace DerbyDay.Library.Converters
{
    /// <summary>
    /// Shows a place as an ordinal: 1 gives "1st", 12 gives "12th".
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class IntOrdinalConverter : IValueConverter
    {
        /// <summary>
        /// The suffix of the ordinal: st, nd, rd or th (11th, 12th and 13th take th).
        /// </summary>
        public static string GetOrdinal(int number)
        {
            if (number % 100 >= 11 && number % 100 <= 13)
                return "th";
            switch (number % 10)
            {
                case 1: return "st";
                case 2: return "nd";
                case 3: return "rd";
                default: return "th";
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int number = (int)value;
            return number + GetOrdinal(number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
