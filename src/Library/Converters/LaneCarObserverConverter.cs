/*
 * Turns one lane of a Race into display text for a one-way binding. The converter parameter picks
 * the lane by index. An occupied lane shows an optional placement prefix followed by the
 * participant's name and number, an empty lane shows a dash, and an index past the lanes gives
 * "error". ConvertBack is not supported.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace DerbyDay.Library.Converters
{
    /// <summary>
    /// Converts heat to string
    /// </summary>
    [ValueConversion(typeof(Race), typeof(string))]
    public class LaneCarObserverConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {

            var race = (Race)value;
            // The parameter must be a boxed int; any other type throws InvalidCastException here.
            var lane = (int)parameter;
            if (lane < race.Lanes.Count)
            {
                var l = race.Lanes[lane];
                var result = "";
                if (l.Participant != null)
                {
                    // Only a Result above zero adds a placement: Result 2 for participant Bolt #7
                    // gives "2", the suffix from GetOrdinal, then " - Bolt (#7)".
                    if (l.Result>0)
                        result = string.Format("{0}{1} - ", l.Result, IntOrdinalConverter.GetOrdinal(l.Result));
                    result += string.Format("{0} (#{1})", l.Participant.Name, l.Participant.Number);
                }
                else
                {
                    // A lane with no participant shows a single dash.
                    result = "-";
                }
                return result;
            }
            return "error";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        #endregion
    }
}
