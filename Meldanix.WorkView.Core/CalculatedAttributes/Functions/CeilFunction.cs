using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Return the next highest integer
    /// </summary>
    class CeilFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CeilFunction(bool forValidation = false) : base(FunctionType.Ceil, forValidation) { }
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
            // Validation returns 1L, while a real result is a decimal.
            if (ForValidation) { return DefaultValue; }

            // Unconvertible input becomes 0. Ceiling works toward positive infinity, so 2.1
            // becomes 3 and -2.1 becomes -2.
            return Math.Ceiling(EquationProcessor.ConvertToDecimal(functionParams[0], 0.0m));
        }
    }
}
