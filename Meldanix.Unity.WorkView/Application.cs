using Meldanix.Unity.WorkView.Services;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a WorkView Application object.
    /// </summary>
    public sealed class Application : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// These fields stay null until the matching property is first read.
        /// </summary>
        private ActionList _actions;
        private ClassList _classes;
        private FullTextCatalog _defaultCatalog;
        /// <summary>
        /// Every lazy field is filled once and then reused; nothing here clears it.
        /// </summary>
        private FilterList _filters;

        /// <summary>
        /// Gets the list of actions.
        /// </summary>
        public ActionList Actions => _actions
                                     ?? (_actions = Application.CoreContext.ApplicationServiceAccess.GetActions(this));

        /// <summary>
        /// Gets the list of classes in the Application.
        /// </summary>
        public ClassList Classes => _classes
                                    ?? (_classes = Application.CoreContext.ApplicationServiceAccess.GetClasses(this));

        /// <summary>
        /// Gets the default full-text catalog.
        /// </summary>
        public FullTextCatalog DefaultFullTextCatalog => _defaultCatalog
                                    ?? (_defaultCatalog =
                                        Application.CoreContext.ApplicationServiceAccess.GetDefaultCatalog(this));

        /// <summary>
        /// Gets the list of filters in the Application.
        /// </summary>
        public FilterList Filters => _filters
                                     ?? (_filters = Application.CoreContext.ApplicationServiceAccess.GetFilters(this));

        /// <summary>
        /// Gets or sets the ID of the application.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The name and ID are set internally after the object is built.
        /// </summary>
        internal Application(Unity.Application app) : base(app)
        {
        }
    }
}
