using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Return the next lowest integer
    /// </summary>
    class FloorFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public FloorFunction(bool forValidation = false) : base(FunctionType.Floor, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => 1d;
        
        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns 1d even though a real result is a decimal.
            if (ForValidation) { return DefaultValue; }

            // Unconvertible input becomes 0. Floor works toward negative infinity, so -2.1 becomes
            // -3.
            return Math.Floor(EquationProcessor.ConvertToDecimal(functionParams[0], 0.0m));
        }
    }
}
