/*
 * Attaches a year and a season number to enum members and reads them back by reflection.
 */
using System;
using System.Reflection;

namespace HRBall.DataModel
{
    [AttributeUsage(AttributeTargets.Field)]
    public class YearAttribute : Attribute
    {
        public int Year { get; private set; }

        public int Season { get; private set; }

        public YearAttribute(int year, int season)
        {
            Year = year;
            Season = season;
        }

        /// <summary>
        /// Finds the enum field whose name matches the value's ToString and reads its attribute,
        /// returning 0 when the attribute is absent. A value with no named member makes GetField
        /// return null, which GetCustomAttribute rejects with an ArgumentNullException.
        /// </summary>
        public static int GetYear<T>(T enumValue)
        {
            var attr = GetCustomAttribute(typeof (T).GetField(enumValue.ToString()), typeof (YearAttribute)) as
                YearAttribute;
            return attr != null ? attr.Year : 0;
        }

        /// <summary>
        /// Uses the same lookup as GetYear but returns the Season number, or 0 when the attribute
        /// is absent.
        /// </summary>
        public static int GetSeason<T>(T enumValue)
        {
            var attr = GetCustomAttribute(typeof (T).GetField(enumValue.ToString()), typeof (YearAttribute)) as
                YearAttribute;
            return attr != null ? attr.Season : 0;
        }
    }
}
