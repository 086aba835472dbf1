using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Execute the template provided in the first parameter (as an html string), using the provided
    /// object context.
    /// </summary>
    class FormatTemplateFromStringFunction : Function, IObjectFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public FormatTemplateFromStringFunction(bool forValidation = false) : base(FunctionType.FormatTemplateFromString, forValidation) { }
        #endregion Constructors

        /// <summary>
        /// Returns the number of parameters required by this function
        /// </summary>
        public override long RequiredParameterCount => 1;

        /// <summary>
        /// Returns a default value to be used when ForValidation is true.  Prevents a divide by zero
        /// and other potential errors.
        /// </summary>
        public override object DefaultValue => "report";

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
            // Validation returns placeholder text without creating a report processor.
            if (ForValidation) { return DefaultValue; }

            // A processor is created per call, bound to the calling session.
            IReportProcessorFactory reportProcessorFactory = ServiceProvider.GetRequiredService<IReportProcessorFactory>();

            // The parameter is the template text itself, not a file name. A null parameter throws
            // here.
            string HtmlString = functionParams[0].ToString();
            // Variables in the string are filled from the given object.
            return reportProcessorFactory.CreateReportProcessor(session).FilterString(HtmlString, wvObject);
        }
    }
}
