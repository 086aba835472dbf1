using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Represents the data which is available on pre import.
    /// </summary>
    public class PreImportEventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreImportEventInfo"/> class.
        /// </summary>
        /// <param name="importableInstance">The importable instance.</param>
        /// <param name="row">The row from the package we are evaluating.</param>
        /// <param name="package">The package view.</param>
        /// <param name="configuration">The import configuration.</param>
        public PreImportEventInfo(ImportableTypeInstance importableInstance, PackageRow row, IPackageItemView package, ImportConfiguration configuration)
        {
            // The importable row is resolved once here; later changes to the instance's decisions
            // are not seen through ImportableRow.
            ImportableInstance = importableInstance;
            ImportableRow = importableInstance.GetImportableRow(row);
            PackageRow = row;
            PackageInstance = importableInstance.PackageInstance;
            Package = package;
            Configuration = configuration;
        }

        /// <summary>
        /// Gets the importable instance we are evaluating.
        /// </summary>
        public ImportableTypeInstance ImportableInstance { get; }

        /// <summary>
        /// Gets the row from the source system that we are evaluating.
        /// </summary>
        public IEGenericDataObject ImportableRow { get; }

        /// <summary>
        /// Gets the specific row the data is store in the package.
        /// </summary>
        public PackageRow PackageRow { get; }

        /// <summary>
        /// Gets the current Type Instance that is being checked during this evaluation.
        /// Pre import evaluations currently only happen at Type Instance level, so this
        /// can be passed into GetRowDecision.
        /// </summary>
        public TypeInstance PackageInstance { get; }

        /// <summary>
        /// Gets the package we are evaluating for this import.
        /// </summary>
        public IPackageItemView Package { get; }

        /// <summary>
        /// Gets the configuration for this import.
        /// </summary>
        public ImportConfiguration Configuration { get; }

        /// <summary>
        /// Gets if the row should be imported.
        /// </summary>
        /// <param name="row">The row from the package to check.</param>
        /// <returns>The decision on if the row should be imported.</returns>
        public RowDecision GetRowDecision(PackageRow row)
        {
            // Decisions come from this event's importable instance, so rows of other type
            // instances should be checked through GetTypeDecision instead.
            return ImportableInstance.GetRowDecision(row);
        }

        /// <summary>
        /// Gets if the row should be imported.
        /// </summary>
        /// <returns>The decision on if the row should be imported based on the PackageRow property.</returns>
        public RowDecision GetRowDecision() => ImportableInstance.GetRowDecision(PackageRow);

        /// <summary>
        /// Gets the importable row for the given row from the package.
        /// </summary>
        /// <param name="rowFromPackage">The row from the package to get the importable row.</param>
        /// <returns>The importable row for the given package row.</returns>
        public IEGenericDataObject GetImportableRow(PackageRow rowFromPackage) => Configuration.GetRowToImport(rowFromPackage);

        /// <summary>
        /// Gets the type decision based on the current PackageInstance.
        /// </summary>
        /// <returns>What is known about the import decision of the type instance.</returns>
        public TypeInstanceDecision GetTypeDecision() => GetTypeDecision(PackageInstance);

        /// <summary>
        /// Gets the type of decision of this object.
        /// </summary>
        /// <returns>What is known about the import decision of the type instance.</returns>
        public TypeInstanceDecision GetTypeDecision(TypeInstance typeOfObject) => Configuration.GetDecisionForInstance(typeOfObject);

        /// <summary>
        /// Gets the import item mapping information related to the instances selected for import.
        /// </summary>
        /// <returns>The import item mapping.</returns>
        public ImportItemMapping GetImportItemMapping()
        {
            // Collects rows from every importable instance in the configuration, not only the one
            // under evaluation.
            List<ImportRow> rows = new List<ImportRow>();
            foreach (var typeInstance in Configuration.ImportableInstances)
            {
                rows.AddRange(typeInstance.ConvertAllRowsToPostImportRow());
            }

            return new ImportItemMapping(rows);
        }
    }
}
