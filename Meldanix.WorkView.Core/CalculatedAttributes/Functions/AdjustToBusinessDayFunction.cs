using Meldanix.Common.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Internal;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    ///	 WorkView Internal Class.  Do not use directly.
    ///
    ///	 ADJUSTTOBUSINESSDAY(base_date,work_day_map,specification,date_attribute)
    ///	 If provided an arbitrary base_date, this returns a date adjusted as needed, such that the date
    ///	 returned meets the following qualifications:
    ///	 1) it will be on one of the days indicated in work_day_map (a 7 character string, e.g. "NYYYYYN")
    ///	 2) The specification indicates an option filter and class
    ///	 3) date_attribute specifies a date attribute (datetime type) in that filter and class to look
    ///	 for holidays in the "21 days before and the 21 days after date" range).
    ///	 The direction in which business days are searched is selected when the function is constructed.
    ///	 Note: The filter may be identified if you preface that value with an '@' sign, otherwise the
    ///	 value is treated as a class name.
    ///
    ///	 Note: In the use case of the string literal parameters (parameter 2),
    ///	 you must use single quotes to encapsulate parameters in your equation.
    /// </summary>
    internal class AdjustToBusinessDayFunction : Function, IObjectFunction
    {
        /// <summary>
        /// Set once by the constructor. True steps one day later per attempt and false steps one
        /// day earlier, so the same class serves both the forward and backward variants.
        /// </summary>
        private readonly bool _forward;

        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="functionType"></param>
        /// <param name="forward">bool -- defaults to true. If true, check for business
        /// days starting with the base date, and running through 100 days after the base date
        /// in search of a business day.  If false, look through the 100 days leading up to
        /// the base date, selecting the first day that is a business day</param>
        /// <param name="forValidation"></param>
        public AdjustToBusinessDayFunction(FunctionType functionType, bool forward = true, bool forValidation = false) : base(functionType, forValidation)
        {
            _forward = forward;
        }
        #endregion Constructors

        /// <summary>
        /// The parameters are base date, work day map, filter-or-class specification and date
        /// attribute, in that order.
        /// </summary>
        public override long RequiredParameterCount => 4;

        public override object DefaultValue => DateTime.Now;

        public object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams)
        {
            // Validation runs never touch the session or the query services. They return the
            // current time so that an equation can be checked without data.
            if (ForValidation) { return DefaultValue; }

            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            ISessionDiagnosticsHelper sessionLoggingHelper = dataObjectHelper.LegacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Filters);

            // The base date is also the first candidate. If it is already a business day, it is
            // returned unchanged.
            DateTime BusDate = EquationProcessor.ConvertToDateTime(functionParams[0]);
            string WorkDays = EquationProcessor.ConvertToString(functionParams[1], "");
            string FilterAndClass = EquationProcessor.ConvertToString(functionParams[2], "");
            string DateAttribute = EquationProcessor.ConvertToString(functionParams[3], "");

            // A digit at the start usually means an unquoted literal was evaluated as a number.
            // This is only logged and execution continues.
            if (StringUtils.IsNotNullOrEmpty(DateAttribute) && char.IsNumber(DateAttribute[0]))
            {
                sessionLoggingHelper.LogException(new Exception("Parameter #4 calling function AdjustToBusinessDay* starts with a digit - was the string value quoted?"));
            }

            // The map has one character per weekday, so any length other than 7 is rejected before
            // a lookup could index past it.
            if (WorkDays.Length != 7) { throw sessionLoggingHelper.LogException(new Exception("AdjustToBusinessDay* called with an invalid work day map (parameter #2. Must be a 7 character string (e.g. \"NYYYYYN\".")); }
            // A map with no work days would make the search below run to its 100-day limit, so it
            // is rejected up front.
            if (EquationProcessor.CountWorkDays(WorkDays) == 0) { throw sessionLoggingHelper.LogException(new Exception("AdjustToBusinessDay* called with an invalid work day map - no days are specified as work days!")); }

            // Stays empty when either the specification or the date attribute is blank. In that
            // case only the work day map decides.
            List<DateTime> Holidays = new List<DateTime>();

            if (StringUtils.IsNotNullOrEmpty(FilterAndClass) && StringUtils.IsNotNullOrEmpty(DateAttribute))
            {
                IFilterQuery Query = null;

                // A leading '@' selects a named filter, and the '@' is stripped before lookup.
                // Anything else is resolved as a class name.
                if (FilterAndClass[0] == '@')
                {
                    IFilter Filter = dataObjectHelper.ServiceAccess.FilterService.ResolveFilterFromContextAndFilterName(session, FilterAndClass.Substring(1), wvObject, null);
                    CreateFilterQueryProps createFilterQueryProps = new CreateFilterQueryProps(session, Filter);
                    Query = dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(createFilterQueryProps);
                }
                else
                {
                    IClass Class = dataObjectHelper.ProviderAccess.ClassProvider.ResolveClassFromContextAndClassName(session, FilterAndClass, wvObject, null);
                    CreateClassFilterQueryProps createFilterQueryProps = new CreateClassFilterQueryProps(session, Class);
                    Query = dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(createFilterQueryProps);
                }

                Query.AddViewAttribute(DateAttribute, "", true);
                // Both bounds are strict and compare against short date strings. Holidays exactly
                // 21 days away are therefore excluded, and only dates between -20 and +20 days of
                // the base date count.
                Query.AddConstraint(new FilterQueryConstraintProps(DateAttribute, wvOperator.GreaterThan, BusDate.AddDays(-21).ToShortDateString()));
                Query.AddConstraint(new FilterQueryConstraintProps(DateAttribute, wvOperator.LessThan, BusDate.AddDays(21).ToShortDateString()));

                // -1 is passed as the row limit so every holiday row in the window is read.
                IQueryResults Results = Query.Execute(-1);
                IViewData ViewData = Results.GetNextViewData();
                while (ViewData != null)
                {
                    object FieldValue = ViewData.GetFieldValueBy(DateAttribute);
                    DateTime HolidayValue;
                    // Rows whose value is null or not parseable as a date are skipped silently,
                    // not treated as errors.
                    if (FieldValue != null && DateTime.TryParse(FieldValue.ToString(), out HolidayValue))
                    {
                        Holidays.Add(HolidayValue);
                    }

                    ViewData = Results.GetNextViewData();
                }
            }

            long MaxAttempts = 0;
            // Holidays are loaded only around the original base date. Candidates more than 20 days
            // away are judged by the work day map alone.
            while (!EquationProcessor.IsWorkday(BusDate, WorkDays, Holidays))
            {
                BusDate = BusDate.AddDays(_forward ? 1 : -1);

                // Counts days stepped, not days checked. The base date plus 100 further days are
                // tried before this throws.
                if (++MaxAttempts > 100)
                {
                    throw sessionLoggingHelper.LogException(new Exception(string.Format("AdjustToBusinessDayUsingCalendar: Failed to locate a business day after checking 100 days (Specification: \"{0}\")", FilterAndClass)));
                }
            }

            return BusDate;
        }
    }
}
