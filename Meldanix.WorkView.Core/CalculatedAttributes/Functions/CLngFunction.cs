using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert to a long
    /// </summary>
    class CLngFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CLngFunction(bool forValidation = false) : base(FunctionType.CLng, forValidation) { }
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
            // Validation returns 1L, the same type as a real result.
            if (ForValidation) { return DefaultValue; }

            long IValue = 0;
            // Plain integer text within the long range is taken directly without going through
            // decimal.
            if (!long.TryParse(functionParams[0]?.ToString(), out IValue))
            {
                // Halves round away from zero, so 7.5 becomes 8. Unconvertible input becomes 0,
                // and values beyond the long range throw.
                IValue = Convert.ToInt64(Math.Round(EquationProcessor.ConvertToDecimal(functionParams[0], 0.0m), MidpointRounding.AwayFromZero));
            }

            return IValue;
        }
    }
}
