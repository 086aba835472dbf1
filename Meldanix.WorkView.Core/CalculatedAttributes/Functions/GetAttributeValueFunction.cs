using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Retrieves the value of the named attribute
    /// </summary>
    class GetAttributeValueFunction : Function, IObjectFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public GetAttributeValueFunction(bool forValidation = false) :base(FunctionType.GetAttributeValue, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <param name="session">The session requesting the function be executed.</param>
        /// <param name="wvObject">The object the function's equation resides on.</param>
        /// <param name="forLiveUpdate">Indicates if the function is being executed within a live update function.</param>
        /// <param name="functionParams">Parameters passed into the function.</param>
        /// <returns>The result of executing the function.</returns>
        public object Execute(ISession session, IObject wvObject, bool forLiveUpdate = false, params object[] functionParams)
        {
            // No DefaultValue override is shown here, so validation returns the base class
            // default.
            if (ForValidation) { return DefaultValue; }

            // A null attribute name parameter throws here, before the object check.
            string AttrName = functionParams[0].ToString();
            // Without an object there is nothing to read, so an empty string is returned.
            if(wvObject != null)
                return wvObject.GetAttributeValueBy(AttrName, false);
            else
                return "";
        }
    }
}
