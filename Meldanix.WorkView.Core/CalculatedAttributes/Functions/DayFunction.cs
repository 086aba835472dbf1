using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert a datetime value to the value for the day component of the date
    /// </summary>
    class DayFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public DayFunction(bool forValidation = false) : base(FunctionType.Day, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => 1.0d;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns 1.0d even though a real result is a decimal.
            if (ForValidation) { return DefaultValue; }

            // The day of the month, 1 to 31, is returned as a decimal for numeric arithmetic in
            // equations.
            return EquationProcessor.ConvertToDecimal(EquationProcessor.ConvertToDateTime(functionParams[0]).Day, 0.0m);
        }
    }
}
