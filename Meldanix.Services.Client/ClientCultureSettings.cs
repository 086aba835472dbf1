#region Using Directives

using System;
using System.Globalization;
using System.Threading;

#endregion

namespace Meldanix.Services.Client {
    /// <summary>
    /// Centralized Thread Agnostic Encapsulation of Client Culture Helper Methods.
    /// </summary>
    public static class ClientCultureSettings {
        #region Private Methods
        /// <summary>
        /// Null means unset; the getters then fall back to the calling thread's culture.
        /// </summary>
        private static System.Globalization.CultureInfo _culture;
        private static System.Globalization.CultureInfo _uiCulture;

        private static bool _isSet;

        /// <summary>
        /// Captures the current thread's culture and UI culture as the client culture
        /// settings (UI Culture only relevant for Windows).
        /// </summary>
        public static void SetFromCurrentThread() {
            // These are captured once, so later changes to this thread's culture are not followed.
            _culture = CultureInfo.CurrentCulture;
            _uiCulture = CultureInfo.CurrentUICulture;
            _isSet = true;
        }

        /// <summary>
        /// Sets the culture and UI Culture for the client culture helper methods.
        /// </summary>
        /// <param name="culture"></param>
        /// <param name="uiCulture"></param>
        public static void Set(CultureInfo culture, CultureInfo uiCulture) {
            // Null arguments still set _isSet, yet the getters then fall back to the current
            // thread's cultures.
            _culture = culture;
            _uiCulture = uiCulture;

            _isSet = true;
            SetOnThread(Thread.CurrentThread);
        }

        /// <summary>
        /// Sets the culture and UI culture on the provided thread object with the settings
        /// in this namespace.
        /// </summary>
        /// <param name="thread">Thread to assign culture information.</param>
        public static void SetOnThread(Thread thread) {
            // Uses the stored values when set, or else the calling thread's cultures, which are
            // not the target thread's.
            thread.CurrentCulture = Culture;
            thread.CurrentUICulture = UICulture;
        }

        /// <summary>
        /// Culture Info (a group of attributes representing a language and cultiral setting)
        /// for the client culture helper methods. 
        /// <para>
        /// If left unset (IsSet == false) then CurrentCulture is used
        /// </para>
        /// </summary>
        public static CultureInfo Culture {
            get {
                if (_culture == null)
                    return CultureInfo.CurrentCulture;
                return _culture;
            }
        }

        /// <summary>
        /// Convert a DateTime to a simple date string in a consitent approved method
        /// Drops any of the time information because it is assumed to be null anyway. 
        /// </summary>
        /// <param name="dtValue"></param>
        /// <returns></returns>
        public static string ToSafeShortDateString(this DateTime dtValue) {
            //This method prevents System.ArgumentOutOfRangeException
            //< is false if equal, meaning equality fails
            //> is false if equal, meaning equality fails
            DateTimeFormatInfo formatInfo = DateTimeFormatInfo.CurrentInfo;
            // The range check uses the current thread's calendar, which ToShortDateString also
            // uses; a date outside it would throw ArgumentOutOfRangeException.
            Calendar calendar = formatInfo.Calendar;
            // The bounds are inclusive, so exactly min or max still formats.
            if (dtValue >= calendar.MinSupportedDateTime && dtValue <= calendar.MaxSupportedDateTime) {
                return dtValue.ToShortDateString();
            } else {
                return string.Empty;
            }
        }


        /// <summary>
        /// UI Culture Info (a group of attributes representing a language and cultiral setting)
        /// for the client culture helper methods.
        /// <para>
        /// If left unset (IsSet == false) then CurrentUICulture is used
        /// </para>
        /// </summary>
        public static CultureInfo UICulture {
            get {
                if (_uiCulture == null)
                    return CultureInfo.CurrentUICulture;
                return _uiCulture;
            }
        }

        /// <summary>
        /// <para>
        /// This is the only way to tell if the culture of the thread has been overwritten. 
        /// </para>
        /// </summary>
        /// <remarks><para>If this is false then the Culture and UI Culture will always follow that
        /// of the thread in which they are handled. If true they will always retain
        /// the value of the last call to Set or SetFromCurrentThread.</para></remarks>
        public static bool IsSet {
            get {
                return _isSet;
            }
        }

        /// <summary>
        /// Property determines if the UICulture defines if the culture is displayed from right to left
        /// such as Arabic and other middel eastern languages.
        /// </summary>
        public static bool IsRightToLeftLanguage {
            get {
                // Depends on UICulture, so it follows the calling thread when nothing is set.
                return UICulture.TextInfo.IsRightToLeft;
            }
        }
        #endregion
    }
}
