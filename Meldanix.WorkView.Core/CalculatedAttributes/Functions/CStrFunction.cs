using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert to a string
    /// </summary>
    class CStrFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CStrFunction(bool forValidation = false) : base(FunctionType.CStr, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => "1";

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns "1" without reading the parameter.
            if (ForValidation) { return DefaultValue; }

            // Null is mapped to an empty string, so callers always get a string back.
            if (functionParams[0] != null)
            {
                // Convert.ToString uses the current culture, so dates and decimals format by
                // locale.
                return Convert.ToString(functionParams[0]);
            }
            else
            {
                return "";
            }
        }
    }
}
