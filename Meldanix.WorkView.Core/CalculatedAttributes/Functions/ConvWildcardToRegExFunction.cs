using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert string containing wild cards to a string containing a regular expression that is equivalent
    /// </summary>
    class ConvWildcardToRegExFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public ConvWildcardToRegExFunction(bool forValidation = false) : base(FunctionType.ConvWildcardToRegEx, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => "test";

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns a placeholder pattern without converting anything.
            if (ForValidation) { return DefaultValue; }

            // Null or unconvertible input is treated as an empty wildcard string before
            // conversion.
            return EquationProcessor.ConvertToRegEx(EquationProcessor.ConvertToString(functionParams[0], ""));
        }
    }
}
