using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.Export;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events;

/// <summary>
/// A false return stops the import of that item.
/// </summary>
public delegate bool OnPreImportFunc(PreImportEventInfo info);

public delegate void OnPostImportFunc(PostImportEventInfo info);

/// <summary>
/// Called once per instance after every other import step is done.
/// </summary>
public interface IOnPostImportAfterEverything
{
    void OnPostImportAfterEverything(ImportableTypeInstance instance);
}

/// <summary>
/// A false return reports that the post-export step did not succeed.
/// </summary>
public delegate bool OnPostExportFunc(PostExportEventInfo info);

/// <summary>
/// Decides per row whether it goes into the export, given what the user chose to export.
/// </summary>
public delegate bool ShouldExportRowFunc(IEGenericDataObject row, ExportDefinition userExportedItems);

/// <summary>
/// Lists references that should be exported only when their conditions hold.
/// </summary>
public delegate List<ConditionalReference> GetConditionalItemsFunc(
    IEGenericDataObject row);

/// <summary>
/// Checks a row against the package; it returns nothing, so problems must be reported some other
/// way.
/// </summary>
public delegate void SanityCheckFunc(IEGenericDataObject row, IPackageItemView package);

/// <summary>
/// Provides access to the events within the TypeDefinitionBase for the associated TypeDefinition.
/// </summary>
public interface ITypeEventsProvider
{
    /// <summary>
    /// Gets a list of all the defined type events.
    /// </summary>
    /// <returns>The list of type events.</returns>
    IEnumerable<TypeDefinitionEventsBase> GetAllTypeEvents();
}

/// <summary>
/// Provides an event type definition implementation that allows you to perform tasks after the import has finished.
/// </summary>
public interface ITypeFinalizerImport
{
    /// <summary>
    /// Because of the way import works, certain tasks must be performed before other tasks. In most cases, once a Workflow import is performed, you may
    /// want to perform tasks on the documents that were imported. Because of the nature of import, it is guaranteed that all documents will already exist
    /// within the destination system because of dependencies.
    /// <para/>
    /// This provides access to any task that is specific to a given type, such as Workflow. If you must download content, use the 
    /// <see cref="FinalizeWork"/>.
    /// 
    /// </summary>
    /// <param name="package">The package being imported.</param>
    /// <param name="configuration">The <see cref="ImportConfiguration"/> being used.</param>
    /// <param name="typeSpecificInstances">The list of type specific instances that existed that were marked for import.</param>
    void FinalizeTypeImport(IPackageItemView package, ImportConfiguration configuration,
        IEnumerable<ImportableTypeInstance> typeSpecificInstances);
}
