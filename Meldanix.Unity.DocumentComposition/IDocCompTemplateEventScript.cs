namespace Meldanix.Unity.DocumentComposition
{
    //*** BEGIN GENERATED CODE - INTERFACES ***

    /// <summary>
    /// This interface contains the methods to handle the __DocCompTemplateEvent.
    /// </summary>
    /// <remarks>
    /// <para>This event is called when a document is kicked off for composition.  The event script is bound to a
    /// document template.  When a document is sent to the document composition engine for processing, the xml is
    /// inspected for a template identifier.  If no template identifier is defined, the XML must include a category
    /// identifier.  If a category identifier is defined, the system will search all the events for a template
    /// that is tied to the category.  If both the category and template are not in the XML, the process will fail.
    /// If a document composition event is found, the method OnComposeDocument( is called.  This will allow the developer
    /// to edit the XML or perform operations before the XML is sent to the BatchAddRequest method of the document composition
    /// service.
    /// </para>
    /// </remarks>

    public interface IDocCompTemplateEventScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when __DocCompTemplateEvent occurs.
        /// </summary>
        void OnComposeDocument(Application app, DocCompTemplateEventArgs args);
    }
    //*** END GENERATED CODE - INTERFACES ***
}
