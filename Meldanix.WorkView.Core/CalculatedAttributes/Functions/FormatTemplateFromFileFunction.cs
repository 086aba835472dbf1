using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.CalculatedAttributes.Functions
{
    /// <summary>
    /// Execute the template provided in the first parameter (as an html file), using the provided
    /// object context.
    /// </summary>
    class FormatTemplateFromFileFunction : Function, IObjectFunction
    {
        #region Constructors
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="forValidation"></param>
        public FormatTemplateFromFileFunction(bool forValidation = false) : base(FunctionType.FormatTemplateFromFile, forValidation) { }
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

            // The factory is resolved on every call, and a processor is created per session.
            IReportProcessorFactory reportProcessorFactory = ServiceProvider.GetRequiredService<IReportProcessorFactory>();

            // The parameter names the template file. A null parameter throws here.
            string HtmlFile = functionParams[0].ToString();
            // Variables in the template are filled from the given object.
            return reportProcessorFactory.CreateReportProcessor(session).FilterTemplate(HtmlFile, wvObject);
        }
    }
}
