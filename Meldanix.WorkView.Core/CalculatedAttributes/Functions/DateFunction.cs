using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert three numeric values to a date.  Expected to be in the form
    /// year, month, day.
    /// </summary>
    internal class DateFunction : Function, ISimpleFunction
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation">bool. flag for WorkView internal use</param>
        public DateFunction(bool forValidation = false) : base(FunctionType.Date, forValidation)
        {
        }

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 3;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => System.DateTime.Now;


        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns the current time without building a date.
            if (ForValidation)
            {
                return DefaultValue;
            }
            // Unconvertible parts become 0. A year of 0 makes the DateTime constructor throw.
            int year = EquationProcessor.ConvertToInt32(functionParams[0], 0);
            int month = EquationProcessor.ConvertToInt32(functionParams[1], 0);
            int day = EquationProcessor.ConvertToInt32(functionParams[2], 0);

            // The date is built by offsets from Jan 1, so a month or day out of range rolls over
            // instead of throwing. For example, (2023, 14, 1) gives 2024-02-01, (2023, 2, 30)
            // gives 2023-03-02, and a day of 0 gives the last day of the previous month.
            System.DateTime newDate = new System.DateTime(year, 1, 1);
            if (month != 1)
            {
                // Months are added before days, so the day offset counts from the first of the
                // target month.
                newDate = newDate.AddMonths(month - 1);
            }
            if (day != 1)
            {
                newDate = newDate.AddDays(day - 1);
            }
            return newDate;
        }
    }
}
