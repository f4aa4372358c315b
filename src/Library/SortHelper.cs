using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DerbyDay.Library
{
    public static class SortHelper
    {
        /// <summary>
        /// Sorts by a property named in the expression, followed by "asc" or "desc" (ascending
        /// when left out), e.g. "Points asc".
        /// </summary>
        public static IEnumerable<T> Sort<T>(IEnumerable<T> source, string sortExpression)
        {
            string[] parts = sortExpression.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            PropertyInfo property = typeof(T).GetProperty(parts[0]);

            Func<T, object> key = item => property.GetValue(item, null);
            if (parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase))
                return source.OrderByDescending(key);
            return source.OrderBy(key);
        }
    }
}
