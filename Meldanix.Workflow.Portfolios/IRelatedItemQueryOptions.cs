using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Portfolios {
    /// <summary>
    /// Mutable options for collecting related items. Task, lifecycle and filter settings narrow the
    /// set, and the flags govern locking, security and display.
    /// </summary>
    public interface IRelatedItemQueryOptions {
        /// <summary>
        /// Task ID for the <see cref="IRelatedItemQueryOptions"/> collection of items in a <see cref="IQueue"/>.
        /// </summary>
        long TaskID { get; set; }

        /// <summary>
        /// Task Name for the <see cref="IRelatedItemQueryOptions"/> collection of items in a <see cref="IQueue"/>.
        /// </summary>
        string TaskName { get; set; }

        /// <summary>
        /// LifeCycle for the <see cref="IRelatedItemQueryOptions"/> collection of items in a <see cref="IQueue"/>.
        /// </summary>
        long LifeCycleID { get; set; }

        /// <summary>
        /// Lock the items.
        /// </summary>
        bool LockItems { get; set; }

        /// <summary>
        /// Specifies if read-only keywords should be taken into account.
        /// </summary>
        bool IncludeItemsWithReadOnlyKeywords { get; set; }

        /// <summary>
        /// Filter By SR rule and Window Title type.
        /// </summary>
        RelatedFilterType FilterType { get; set; }
        /// <summary>
        /// Force usage of embedded integrated filter query in the related portfolio item collection.
        /// </summary>
        bool UseIntegratedFilterQuery { get; set; }

        /// <summary>
        /// This property bag will be added to the collection so that items can be checked with a scope.
        /// </summary>
        Meldanix.Workflow.PropertyBags.IPropertyBag ScopedPropertyBag { get; set; }
        /// <summary>
        /// Respect security keywords.
        /// </summary>
        bool RespectSecurityKeywords { get; set; }
        /// <summary>
        /// Display.  Needed for displaying window titles.
        /// </summary>
        bool Display { get; set; }
        /// <summary>
        /// Override Modification rights.
        /// </summary>
        bool OverrideModificationRights { get; set; }
        /// <summary>
        /// Exclude the primary item.
        /// </summary>
        bool ExcludePrimaryItem { get; set; }

        /// <summary>
        /// Flag with no doc of its own; it sits apart from RespectSecurityKeywords and
        /// OverrideModificationRights.
        /// </summary>
        bool AllowSecurityOverrides { get; set; }

    }
}
