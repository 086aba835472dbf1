namespace Meldanix.Applications.Web.ApiServices
{
    /// <summary>
    /// Which entries of a document context menu are available
    /// </summary>
    public struct ContextMenuConfig
    {
        /// <summary>
        /// Each flag says whether one menu entry is offered. As a struct,
        /// default(ContextMenuConfig) has every entry off.
        /// </summary>
        public bool DocPopConfigured;
        public bool EnableDataMine;
        public bool RetrieveTransaction;
        public bool AddNote;
        public bool CreateDocument;
        public bool DocumentProperties;
        public bool File;
        public bool History;
        public bool Keywords;
        public bool Print;
        public bool Reindex;
        public bool Workflow;
        public bool SendToPrintQueue;
        public bool DisableDocCompHTML;
    }

    /// <summary>
    /// The kinds of document context menus
    /// </summary>
    public enum DocumentMenuTypes
    {
        /// <summary>
        /// The numbers are set explicitly, so existing values stay the same when members are added
        /// or moved.
        /// </summary>
        Default = 0,
        Workflow = 1,
        Envelope = 2,
        Folder = 3,
        Idol = 4,
        Viewer = 5,
        Custom = 6
    }
}
