using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events;
using Meldanix.ChangeControl.Shared.Import;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Type events, listed in the order of export and then import.
    /// </summary>
    public enum TypeEvent
    {
        PreExport,
        GetConditionalItems,
        PostExport,
        PostExportMapOnly,
        SanityCheck,
        PreImport,
        PostImport,
        GetChildrenToReplace,
        /// <summary>
        /// Runs after every other import event.
        /// </summary>
        PostImportAfterEverything
    }
}

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    public enum ReplacementBehavior
    {
        /// <summary>
        /// Replacement is not possible on this item. Deletion may not be
        /// available either if replacement is required. Recommended if
        /// using the ImportAction.None import action.
        /// </summary>
        Ignore,

        /// <summary>
        /// Replacement is automatic. 
        /// </summary>
        AutomaticallyRemove,

        /// <summary>
        /// Replacement behavior must be implemented with custom code.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Defines the behavior for revision/version rows.
    /// </summary>
    public enum RevisionBehavior
    {
        /// <summary>
        /// The row has no revisions, so there is no revision to choose when overwriting.
        /// </summary>
        NotRevisable,

        /// <summary>
        /// Indicates that if overwriting a row, the existing row with the highest revision number should be overwritten.
        /// </summary>
        OverwriteHighestRevision,

        /// <summary>
        /// Indicates that if overwriting a import, a new revision should be created. This does NOT work with all object types. Specifically,
        /// it does not work with certain types that read data from the DB layer and then write it back later. Think FormType.
        /// <para />
        /// This type will still be reparented upon replacements, and the revision will still be placed in the proper Folder if the work
        /// to do so has been performed by the developer.
        /// </summary>
        CreateNewRevision
    }
}
