using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Are these two values "equal" to one another
    /// </summary>
    class EqualFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public EqualFunction(bool forValidation = false) : base(FunctionType.Equal, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 2;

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
            // Validation returns false without comparing anything.
            if (ForValidation) { return DefaultValue; }

            // This is the same as COMPARE with the operator fixed to "=", so equality follows
            // CompareValues' type rules.
            return EquationProcessor.CompareValues(functionParams[0], "=", functionParams[1]);
        }
    }
}
