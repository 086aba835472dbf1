using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// This interface will provide some flexibility between the "Import" and "Migration" contexts that
    /// currently exist.  Implementing this interface will allow the two projects to not strictly depend
    /// upon knowing the details about the other project in such a strict way that they need to know
    /// details about the other's ImportExportContext enumeration.
    /// </summary>
    public interface IImportExportContextWrapper {
        /// <summary>
        /// Retrieves the native ImportExportContext enumeration value.
        /// </summary>
        ImportExportContext ContextEnumeration { get; }

        /// <summary>
        /// Retrieves the text of a constant value that can be used to retrieve a friendly display name
        /// for the context from the Localized String resources.
        /// </summary>
        string GetFriendlyNameConstant();

        /// <summary>
        /// This method will determine whether or not an active session has the proper rights for enumeration value.
        /// </summary>
        /// <param name="session">The currently logged in Logical Session.</param>
        /// <returns>true if the session has the proper rights for the enumeration value, false if not.</returns>
        bool SessionHasRightsToContext(ISession session);

        /// <summary>
        /// This method determines whether or not a particular action is allowed within this context type
        /// </summary>
        /// <param name="typeID">The MigrationItemType of the item being targeted.</param>
        /// <param name="action">The ImportAction that is being evaluated for permissability.</param>
        /// <returns>true if the type can have the action performed in this context, false if not.</returns>
        bool IsActionAllowed(MigrationItemType typeID, ImportAction action);

        /// <summary>
        /// This method determines whether or not the type can be exported in this context.
        /// </summary>
        /// <param name="typeID">The MigrationItemType of the item being targeted.</param>
        /// <returns>true if the type can be exported, false if not.</returns>
        bool IsTypeExportable(MigrationItemType typeID);

        /// <summary>
        /// This method determines if an existing package can be processed by another context other
        /// than the context that created it.
        /// </summary>
        /// <param name="context">The context used to originally create the package.</param>
        /// <param name="session">The active Session to check for rights.</param>
        /// <returns>true if the package can be processed by this context, false if it can't.</returns>
        bool AllowExportPackageFromDifferentContext(ImportExportContext context, ISession session);

        /// <summary>
        /// This method determines whether or not a session can administer Change Management (Import and Export).
        /// </summary>
        /// <param name="session">The session to check.</param>
        /// <returns>true if the session can administer Change Management, false if not.</returns>
        bool SessionCanAdministerChangeManagement(ISession session);

        /// <summary>
        /// This method determines whether or not a session can administer the Tracked Changes.
        /// </summary>
        /// <param name="session">The session to check.</param>
        /// <returns>true if the session can administer the Tracked Changes, false if not.</returns>
        bool SessionCanTrackChanges(ISession session);
    }
}
