namespace DerbyDay.Library.Converters
{
    #region [ usings ]

    using System;
    using System.Windows.Data;

    #endregion

    /// <summary>
    /// This class is used to convert an integer into a bool.  It is used
    /// to determine whether to show ordinals or not.
    /// </summary>
    [ValueConversion(typeof(int), typeof(bool))]
    public class PlaceIntToBooleanConverter : IValueConverter
    {
        #region [ IValueConverter Members ]

        /// <summary>
        /// Converts an integer into a bool.  If the number is > 0, then true
        /// is returned, otherwise false is returned
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Value must be a boxed int; null or any other numeric type throws on the unboxing
            // cast. Zero and negatives give false.
            return ((int)value > 0);
        }

        /// <summary>
        /// Method is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Use only in one-way bindings; writing back from the target throws.
            throw new NotSupportedException();
        }

        #endregion
    }
}
