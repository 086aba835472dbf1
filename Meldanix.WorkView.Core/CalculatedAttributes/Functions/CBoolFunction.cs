using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Convert to boolean
    /// </summary>
    class CBoolFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CBoolFunction(bool forValidation = false) : base(FunctionType.CBool, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => false;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns false without reading the parameter.
            if (ForValidation) { return DefaultValue; }

            object FuncParams = functionParams[0];
            // An upstream error value is passed through unchanged, so it is not turned into false.
            if (FuncParams is Exception) { return functionParams[0]; }

            // Only a literal that normalizes to "1" is true, so any unrecognized text yields
            // false. A null parameter throws here.
            return WorkViewUtility.NormalizeBooleanLiteral((FuncParams).ToString()) == "1";
        }
    }
}
