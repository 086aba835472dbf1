/*
 * Eighteen date and time functions share one shape: the evaluate context of the call, then the
 * argument values as an object array, returning an object. This matches ILanguageFunction.Invoke,
 * so neither the number nor the types of the arguments are fixed by the signature.
 */
namespace Meldanix.Expressions.StandardFunctions
{
    /// <summary>
    /// The standard date and time functions of the expression language, for callers outside the language.
    /// </summary>
    public interface IDateTimeFunctions
    {
        object AddDays(IEvaluateContext context, object[] args);

        object AddHours(IEvaluateContext context, object[] args);

        object AddMinutes(IEvaluateContext context, object[] args);

        object AddMonths(IEvaluateContext context, object[] args);

        object AddSeconds(IEvaluateContext context, object[] args);

        object AddYears(IEvaluateContext context, object[] args);

        object Date(IEvaluateContext context, object[] args);

        object Day(IEvaluateContext context, object[] args);

        object DaysDiff(IEvaluateContext context, object[] args);

        object FormatDateTime(IEvaluateContext context, object[] args);

        object Hour(IEvaluateContext context, object[] args);

        object Minute(IEvaluateContext context, object[] args);

        object Month(IEvaluateContext context, object[] args);

        /// <summary>
        /// The context passed here is where an INUnitTestContext, if one was handed to the
        /// evaluation, holds the value to return in place of the system clock.
        /// </summary>
        object Now(IEvaluateContext context, object[] args);

        object Second(IEvaluateContext context, object[] args);

        object Weekday(IEvaluateContext context, object[] args);

        object WeekdayName(IEvaluateContext context, object[] args);

        object Year(IEvaluateContext context, object[] args);
    }
}
