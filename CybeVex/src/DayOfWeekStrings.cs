/*
 * Returns localized names for the seven days of the week in three widths: shortest, abbreviated
 * and full. Each public property calls one of three private lookups, which reads the matching name
 * array from the DateTimeFormat of LanguageHelper.CurrentCulture. Nothing is cached, so a change
 * to the current culture shows up on the next property read. When a lookup throws, the exception
 * message goes to Global.Log and the property returns null.
 */
using System;
using System.ServiceProcess;
using System.Xml.XPath;
using System.Security.Principal;
using IXVEVO.Mobile;
using IXVEVO.Mobile.Helper;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using IXVEVO.Mobile.Resource;


namespace CybeVex
{
    /// <summary>
    /// The properties can be bound or read by name, so callers don't need to index culture arrays
    /// themselves.
    /// </summary>
    public static class DayOfWeekStrings
    {
        #region Names of the days of week
        /// <summary>
        /// The DayOfWeek value is cast to int and used as the array index. This works because both
        /// the enum and the DateTimeFormat arrays start at Sunday, for example Tuesday is 2 and
        /// gives ShortestDayNames[2].
        /// </summary>
        static string ShortestDayOfWeekString(DayOfWeek dayOfWeek)
        {
            string dayOfWeekString = null;
            try
            {
                dayOfWeekString = LanguageHelper.CurrentCulture.DateTimeFormat.ShortestDayNames[(int)dayOfWeek];
            }
            catch (Exception ex)
            {
                // Only the message is logged, so the caller gets null instead of an exception and
                // must be ready for a missing name.
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            return dayOfWeekString;
        }
        /// <summary>
        /// Each read repeats the lookup against the culture current at that moment.
        /// </summary>
        public static string ShortestSunday { get { return ShortestDayOfWeekString(DayOfWeek.Sunday); } }
        public static string ShortestMonday { get { return ShortestDayOfWeekString(DayOfWeek.Monday); } }
        public static string ShortestTuesday { get { return ShortestDayOfWeekString(DayOfWeek.Tuesday); } }
        public static string ShortestWednesday { get { return ShortestDayOfWeekString(DayOfWeek.Wednesday); } }
        public static string ShortestThursday { get { return ShortestDayOfWeekString(DayOfWeek.Thursday); } }
        public static string ShortestFriday { get { return ShortestDayOfWeekString(DayOfWeek.Friday); } }
        public static string ShortestSaturday { get { return ShortestDayOfWeekString(DayOfWeek.Saturday); } }
        static string AbbreviatedDayOfWeekString(DayOfWeek dayOfWeek)
        {
            string dayOfWeekString = null;
            try
            {
                // AbbreviatedDayNames uses the same Sunday-first order, so Friday (5) in en-US
                // gives "Fri".
                dayOfWeekString = LanguageHelper.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[(int)dayOfWeek];
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            return dayOfWeekString;
        }
        public static string AbbreviatedSunday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Sunday); } }
        public static string AbbreviatedMonday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Monday); } }
        public static string AbbreviatedTuesday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Tuesday); } }
        public static string AbbreviatedWednesday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Wednesday); } }
        public static string AbbreviatedThursday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Thursday); } }
        public static string AbbreviatedFriday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Friday); } }
        public static string AbbreviatedSaturday { get { return AbbreviatedDayOfWeekString(DayOfWeek.Saturday); } }
        /// <summary>
        /// Same pattern for the full names, for example Wednesday (3) in en-US gives "Wednesday".
        /// </summary>
        static string DayOfWeekString(DayOfWeek dayOfWeek)
        {
            string dayOfWeekString = null;
            try
            {
                dayOfWeekString = LanguageHelper.CurrentCulture.DateTimeFormat.DayNames[(int)dayOfWeek];
            }
            catch (Exception ex)
            {
                Global.Log.Error("Exception: {0}", ex.Message);
            }
            return dayOfWeekString;
        }
        /// <summary>
        /// These return the full localized names, or null if the lookup failed.
        /// </summary>
        public static string Sunday { get { return DayOfWeekString(DayOfWeek.Sunday); } }
        public static string Monday { get { return DayOfWeekString(DayOfWeek.Monday); } }
        public static string Tuesday { get { return DayOfWeekString(DayOfWeek.Tuesday); } }
        public static string Wednesday { get { return DayOfWeekString(DayOfWeek.Wednesday); } }
        public static string Thursday { get { return DayOfWeekString(DayOfWeek.Thursday); } }
        public static string Friday { get { return DayOfWeekString(DayOfWeek.Friday); } }
        public static string Saturday { get { return DayOfWeekString(DayOfWeek.Saturday); } }
        #endregion
    }
}
