namespace Meldanix.WorkView
{
    using Meldanix.Workflow.PropertyBags;

    /// <summary>
    /// Produces reports from templates; the generated document ID is read back through
    /// ResultingDocumentID.
    /// </summary>
    public interface IReportProcessor
    {
        ReportStyle OutputStyle { get; set; }

        /// <summary>Returns the global WorkView document ID of the generated file if a 
        /// WorkView document is generated (required for sending email, for example).</summary>
        /// <returns>The document ID of the generated file, or -1 if nothing was generated.</returns>
        long ResultingDocumentID { get; }

        ISession Session { get; }
        ReportStyle Style { get; set; }
        /// <summary>
        /// Set when the report output is meant to be sent by email.
        /// </summary>
        bool ForEmail { get; set; }

        /// <summary>Required if OutputStyle is NVElement, NVElementRaw, or NVElementRTF</summary>
        /// <remarks>If it is NVElement or NVElementRaw, the type must be IFilterResults.</remarks>
        object ExternalObjectList { set; }

        /// <summary>
        /// Workflow property bag that supplies values to the report.
        /// </summary>
        IPropertyBag SourceWFPropertyBag { get; set; }

        string FilterString(string template, object refObject);

        string FilterTemplate(string templateFileName, object refObject);

        /// <summary>
        /// Builds a report for a single object; options may be null.
        /// </summary>
        string CreateObjectInstanceReport(IObject wvObject, string options = null);

        /// <summary>
        /// Later checks such as TemplateReferencesObjectList use the template loaded here.
        /// </summary>
        void LoadTemplate(string templateFileName);

        /// <summary>
        /// The rule argument is optional and may be null.
        /// </summary>
        void SetFiscalYearEnd(string yearEnds, string rule = null);
        void SetThemes(string themes);

        /// <summary>Returns true when the template references the built-in object list, false otherwise,
        /// including when there is no template.</summary>
        bool TemplateReferencesObjectList();

        /// <summary>
        /// Lists the attachments produced by the report.
        /// </summary>
        string GetAttachmentList();

        /// <summary>Gets the full template path from the processor style and the specified filename.</summary>
        string GetFullTemplatePath(string filename);
    }

    /// <summary>
    /// Creates report processors bound to a session.
    /// </summary>
    public interface IReportProcessorFactory
    {
        IReportProcessor CreateReportProcessor(ISession session);
    }
}
