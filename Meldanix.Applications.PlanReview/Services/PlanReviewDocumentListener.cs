using Meldanix.Core;

namespace Meldanix.Applications.PlanReview.Services
{
  /// <summary>
  /// OnBase core code registered event handler for working with the PlanReview solution.
  /// </summary>
  /// <example>
  /// <code language="XML">
  /// &lt;Events&gt;
  ///   &lt;Document&gt;
  ///     &lt;EventHandler ModuleName="Services.Code" ClassName="Meldanix.Applications.PlanReview.Services.PlanReviewDocumentListener" Flags="1" Order="0"/&gt;
  ///   &lt;/Document&gt;
  /// &lt;/Events&gt;
  /// </code>
  /// </example>
  internal class PlanReviewDocumentListener : IDocumentListener
  {
    #region IDocumentListener Members
    /// <summary>Required routine for registered event handlers.</summary>
    public DocumentEventHandler GetDocumentEventHandler()
    {
      return new DocumentEventHandler(PlanReviewDocumentListener.DocumentEventHandler);
    }
    #endregion

    /// <summary>Processes document delete events to remove PlanDocumentData.</summary>
    /// <param name="session">OnBase API session</param>
    /// <param name="document">OnBase API document</param>
    /// <param name="eventType">Identifies the event that occured</param>
    /// <param name="flags">Related event noise flags</param>
    /// <param name="properties">Optional event properties</param>
    public static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
    {
      // Only delete events are handled; every other document event passes through unchanged.
      if (eventType == EventManager.DocumentEventType.Deleted)
      { // Handle delete events
        Meldanix.Applications.PlanReview.Data.PlanDocumentDataAccess pda = new Meldanix.Applications.PlanReview.Data.PlanDocumentDataAccess(session);
        // Removes the plan data keyed by the deleted document's ID so no plan record is left
        // pointing at a missing document.
        pda.DeletePlanDocumentData(document.ID);
      }
    } // eo DocumentEventHandler
  }
}
