using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Calculate the average of two numbers
    /// </summary>
    class AvgFunction : Function
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public AvgFunction(bool forValidation = false) : base(FunctionType.Avg, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 2;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => 1L;

        /// <summary>
        /// Tells the query engine to include DBFunctionAnchors in the subselect
        /// </summary>
        public override bool IsDBAggregate => true;
    }
}
