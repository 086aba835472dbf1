/*
 * Defines report generation bound to a session, producing HTML for filter results and filling
 * string or file templates against an object.
 */
namespace Meldanix.WorkView
{
    using Meldanix.Workflow.PropertyBags;

    public interface IReportManager
    {
        ISession Session { get; }
        ReportStyle Style { get; set; }
        IPropertyBag SourceWFPropertyBag { get; set; }

        string CreateFilterHTML(IQueryResults results, int maxResults, bool objPopLinks, string optionsProps);

        string FilterString(string template, object refObject);

        string FilterTemplate(string templateFileName, object refObject);
    }

    /// <summary>
    /// Creates a manager tied to the session passed in.
    /// </summary>
    public interface IReportManagerFactory
    {
        IReportManager CreateReportManager(ISession session);
    }
}
