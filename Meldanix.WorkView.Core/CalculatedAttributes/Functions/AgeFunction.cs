using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Returns the difference in years between a known date and today's date.
    /// If today's date is Sept 10, 2003 and the known date is Oct 1st, 1960, the age is returned as 42, not 43.
    /// </summary>
    class AgeFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public AgeFunction(bool forValidation = false) : base(FunctionType.Age, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => 1L;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns 1L rather than an int age, so the type differs from a real
            // result.
            if (ForValidation) { return DefaultValue; }

            DateTime BirthDate = EquationProcessor.ConvertToDateTime(functionParams[0]);
            DateTime Now = DateTime.Now;
            // Age starts as the raw year difference. It is reduced by one below if the anniversary
            // has not yet come this year.
            int Age = Now.Year - BirthDate.Year;
            // For a birth date of 1960-10-01 and today 2003-09-10, 1960-10-01 plus 43 years is
            // later than today, so the age becomes 42. A Feb 29 birth date rolls to Feb 28 in a
            // non-leap year and counts as already reached on that day.
            if (BirthDate.AddYears(Age) > Now) { Age--; }

            return Age;
        }
    }
}
