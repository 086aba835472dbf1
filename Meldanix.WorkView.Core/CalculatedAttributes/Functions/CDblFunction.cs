using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// The CDbl function converts an expression to a double data type.
    /// </summary>
    class CDblFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public CDblFunction(bool forValidation = false) : base(FunctionType.CDbl, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => 1D;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(params object[] functionParams)
        {
            // Validation returns 1D, the same type as a real result.
            if (ForValidation) { return DefaultValue; }

            // A value that cannot be converted yields 0 rather than an error.
            return EquationProcessor.ConvertToDouble(functionParams[0], 0);
        }
    }
}
