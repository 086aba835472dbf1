/*
 * Moves a date onto a business day of a named business calendar, stepping one day at a time in the
 * direction fixed at construction. Execute looks the calendar up by name in the session's data
 * source, then loops until the calendar accepts the date. Each failure is logged through the
 * session diagnostics helper and then thrown.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    internal class AdjustToBusinessDayUsingCalendarFunction : Function, ISessionFunction
    {
        /// <summary>
        /// Set only by the constructor: true steps one day later per attempt, false one day
        /// earlier.
        /// </summary>
        private bool _forward;

        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="functionType"></param>
        /// <param name="forward"></param>
        /// <param name="forValidation"></param>
        public AdjustToBusinessDayUsingCalendarFunction(FunctionType functionType, bool forward, bool forValidation = false) : base(functionType, forValidation)
        {
            _forward = forward;
        }
        #endregion Constructors

        public override long RequiredParameterCount => 2;

        public override object DefaultValue => DateTime.Now;

        public object Execute(ISession session, params object[] functionParams)
        {
            if (ForValidation) { return DefaultValue; }

            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            ISessionDiagnosticsHelper sessionLoggingHelper = dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Filters);

            DateTime BusDate = EquationProcessor.ConvertToDateTime(functionParams[0]);
            string CalendarName = EquationProcessor.ConvertToString(functionParams[1], "");

            // An empty name is rejected before any calendar lookup.
            if (CalendarName.Length == 0) { throw sessionLoggingHelper.LogException(new Exception("AdjustToBusinessDayUsingCalendar: A calendar name is required.")); }

            IBusinessCalendar Calendar = dataObjectHelper.ProviderAccess.BusinessCalendarProvider.GetBusinessCalendars(session.DataSourceName).Find(CalendarName);

            if (Calendar == null) { throw sessionLoggingHelper.LogException(new Exception(string.Format("AdjustToBusinessDayUsingCalendar: Calendar \"{0}\" does not exist.", CalendarName))); }

            long MaxAttempts = 0;
            // A base date that is already a business day comes back unchanged. Example: moving
            // forward from a Saturday, with weekends as non-business days, gives Monday after two
            // steps.
            while (!Calendar.IsBusinessDay(BusDate))
            {
                BusDate = BusDate.AddDays(_forward ? 1 : -1);

                // Counted after each step, so the base date plus up to 100 stepped dates are
                // tested before this throws.
                if (++MaxAttempts > 100)
                {
                    throw sessionLoggingHelper.LogException(new Exception(string.Format("AdjustToBusinessDayUsingCalendar: Failed to locate a business day after checking 100 days (Calendar \"{0}\")", CalendarName)));
                }
            }

            return BusDate;
        }
    }
}
