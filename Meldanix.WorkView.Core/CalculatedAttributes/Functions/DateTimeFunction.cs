using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert six numeric values to a date and time.  Expected to be in the form
    /// year, month, day, hour, minute, second.
    /// </summary>
    internal class DateTimeFunction : Function, ISimpleFunction
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation">bool. flag for WorkView internal use</param>
        public DateTimeFunction(bool forValidation = false) : base(FunctionType.DateTime, forValidation)
        {
        }

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 6;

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

            // Unlike DATE, all six parts go straight to the DateTime constructor, so any part out
            // of range throws ArgumentOutOfRangeException. Unconvertible parts become 0, which
            // throws for year, month or day.
            return new System.DateTime(
                EquationProcessor.ConvertToInt32(functionParams[0], 0),
                EquationProcessor.ConvertToInt32(functionParams[1], 0),
                EquationProcessor.ConvertToInt32(functionParams[2], 0),
                EquationProcessor.ConvertToInt32(functionParams[3], 0),
                EquationProcessor.ConvertToInt32(functionParams[4], 0),
                EquationProcessor.ConvertToInt32(functionParams[5], 0));
        }
    }
}
