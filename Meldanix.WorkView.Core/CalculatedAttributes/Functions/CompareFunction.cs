using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Compare two values using the specified server-side operator, and return a
    /// TRUE(1) / FALSE(0) value.
    /// </summary>
    class CompareFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CompareFunction(bool forValidation = false) : base(FunctionType.Compare, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 3;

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
            // Validation returns false without evaluating the operands.
            if (ForValidation) { return DefaultValue; }

            // The middle parameter is the operator text passed to CompareValues, and a null
            // operator throws here. The operands keep their original types.
            return EquationProcessor.CompareValues(functionParams[0], functionParams[1].ToString(), functionParams[2]);
        }
    }
}
