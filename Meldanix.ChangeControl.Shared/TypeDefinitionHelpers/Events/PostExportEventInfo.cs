using Meldanix.ChangeControl.Shared.Export;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Represents all the Type Definition objects you are able to interact with during post export.
    /// </summary>
    public class PostExportEventInfo
    {
        /// <summary>
        /// The rows to update in the package. Set via <see cref="ModifyExportPackage(IEnumerable{UpdatedRowInfo}, IEnumerable{IReadOnlyRow})"/>.
        /// </summary>
        public IEnumerable<UpdatedRowInfo> RowsToUpdateInPackage { get; private set; } = Enumerable.Empty<UpdatedRowInfo>();

        /// <summary>
        /// The rows to remove in the package. Set via <see cref="ModifyExportPackage(IEnumerable{UpdatedRowInfo}, IEnumerable{IReadOnlyRow})"/>.
        /// </summary>
        public IEnumerable<IReadOnlyRow> RowsToRemoveFromPackage { get; private set; } = Enumerable.Empty<IReadOnlyRow>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PostExportEventInfo"/> class.
        /// </summary>
        /// <param name="package">The package that is currently being exported.</param>
        /// <param name="row">The row we have performed our stating evaluation on in our type definition class.</param>
        /// <param name="exportDefinition">An exported items object used to give consumers the chance to influence the way the export is preformed.</param>
        /// <param name="evReporter">The EV reporter that is used to save any EV information about an object.</param>
        public PostExportEventInfo(IExportPackageView package, IEGenericDataObject row, ExportDefinition exportDefinition, ExportEvReporter evReporter)
        {
            // All values are stored as given; nothing here checks them for null.
            Package = package;
            Row = row;
            AdditionalObjects = exportDefinition;
            EnvironmentValues = evReporter;
        }

        /// <summary>
        /// The package view that is used to interact with how the exported item will appear after export.
        /// This can be used to filter out objects in the package.
        /// </summary>
        public IExportPackageView Package { get; }

        /// <summary>
        /// The data object that has the information we are currently exporting.
        /// </summary>
        public IEGenericDataObject Row { get; }

        /// <summary>
        /// This allows the calling event the chance to flag rows to be include with this item.
        /// </summary>
        public ExportDefinition AdditionalObjects { get; }

        /// <summary>
        /// The EV reporter is used to log EVs for a given row.
        /// </summary>
        public ExportEvReporter EnvironmentValues { get; }

        /// <summary>
        /// Modifies the export package to update the data at a given row or remove a row.
        /// </summary>
        /// <param name="rowsToUpdate">The rows in the export package to update.</param>
        /// <param name="rowsToRemove">The rows to remove from the package.</param>
        public void ModifyExportPackage(IEnumerable<UpdatedRowInfo> rowsToUpdate, IEnumerable<IReadOnlyRow> rowsToRemove)
        {
            // Both sequences are kept by reference, not copied, and a second call replaces the
            // first call's values rather than adding to them.
            RowsToUpdateInPackage = rowsToUpdate;
            RowsToRemoveFromPackage = rowsToRemove;
        }
    }
}
