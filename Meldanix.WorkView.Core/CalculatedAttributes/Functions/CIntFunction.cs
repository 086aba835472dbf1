using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert to an integer.  Any data past the decimal point is rounded away from zero
    /// </summary>
    internal class CIntFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CIntFunction(bool forValidation = false) : base(FunctionType.CInt, forValidation)
        {
        }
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
        ///<exception cref="OverflowException">Thrown if a value passed in is too large to fit into an integer.</exception>
        public object Execute(params object[] functionParams)
        {
            // Validation returns 1L even though a real result is an int.
            if (ForValidation) { return DefaultValue; }

            int IValue = 0;
            // Plain integer text is taken as is. Only other input goes through decimal conversion
            // and rounding.
            if (!int.TryParse(functionParams[0]?.ToString(), out IValue))
            {
                // Halves round away from zero, so 2.5 becomes 3 and -2.5 becomes -3. Values
                // outside the int range throw OverflowException from Convert.ToInt32.
                IValue = Convert.ToInt32(Math.Round(EquationProcessor.ConvertToDecimal(functionParams[0], 0.0m), MidpointRounding.AwayFromZero));
            }

            return IValue;
        }
    }
}
