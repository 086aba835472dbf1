using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert to currency
    /// </summary>
    class CCurFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CCurFunction(bool forValidation = false) : base(FunctionType.CCur, forValidation) { }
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
            // Validation returns 1L, a long, although real results are decimals.
            if (ForValidation) { return DefaultValue; }

            // Unconvertible input becomes 0. Rounding is to cents with halves away from zero:
            // 2.345 becomes 2.35 and -2.345 becomes -2.35, unlike the default banker's rounding.
            return Math.Round(EquationProcessor.ConvertToDecimal(functionParams[0], 0.0m), 2, MidpointRounding.AwayFromZero);
        }
    }
}
