using Meldanix.WorkView.Internal;
using System;
using System.Web;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Decode a string that is HTML encoded
    /// </summary>
    class DecodeFunction : Function, ISimpleFunction
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="forValidation">bool. flag for WorkView internal use</param>
        public DecodeFunction(bool forValidation = false) : base(FunctionType.Decode, forValidation) { }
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
            // Validation returns placeholder text without decoding.
            if (ForValidation) { return DefaultValue; }

            // A null parameter becomes an empty string before decoding, so the result is never
            // null.
            return HttpUtility.HtmlDecode(Convert.ToString(functionParams[0]));
        }
    }
}
