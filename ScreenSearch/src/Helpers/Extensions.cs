using System;
using System.Collections.Generic;
using System.Linq;

namespace ScreenSearch.Helpers
{
    public static class Extensions
    {
        /// <summary>
        /// Flattens a tree level by level: children, then their children, until a level is empty.
        /// Each level is re-enumerated lazily, so the selector runs again on every pass.
        /// </summary>
        public static IEnumerable<T> SelectManyRecursive<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> selector)
        {
            var result = source.SelectMany(selector);
            if (!result.Any()) return result;
            return result.Concat(result.SelectManyRecursive(selector));
        }

        /// <summary>
        /// Whole years from born to at, or to today when at is null.
        /// </summary>
        public static int GetAge(this DateTime born, DateTime? at)
        {
            var end = at ?? DateTime.Today;
            var age = end.Year - born.Year;
            if (born.Date > end.AddYears(-age))
            {
                age--;
            }
            return age;
        }

        /// <summary>
        /// Lower case, or null for null.
        /// </summary>
        public static string SafeToLower(this string text)
        {
            return text?.ToLower();
        }
    }
}
