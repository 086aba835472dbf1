using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Represents the data which is available on post import.
    /// </summary>
    public class PostImportEventInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PostImportEventInfo"/> class.
        /// </summary>
        internal PostImportEventInfo(ImportableTypeInstance instance, PackageRow row, IPackageItemView package, ImportConfiguration configuration, 
            PostImportItemViewer postImportItems)
        {
            // PackageInstance is taken from the instance, so instance must not be null.
            ImportableInstance = instance;
            PackageRow = row;
            PackageInstance = instance.PackageInstance;
            Package = package;
            Configuration = configuration;
            PostImportItems = postImportItems;
        }

        /// <summary>
        /// Gets the importable type instance.
        /// </summary>
        public ImportableTypeInstance ImportableInstance { get; }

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
        /// Gets the post import items.
        /// </summary>
        public PostImportItemViewer PostImportItems { get; }

        /// <summary>
        /// Gets the value of the post import column.
        /// </summary>
        /// <param name="column">The column name.</param>
        /// <returns>The string value.</returns>
        public string GetPostImportValue(string column)
        {
            // Reads from the row that will be imported for this event's own PackageRow, not from
            // the raw package row.
            return ImportableInstance.GetImportableRow(PackageRow).GetColumnAsString(column);
        }

        /// <summary>
        /// Gets the value of the post import column.
        /// </summary>
        /// <param name="packageRow">The specific row to the data for in the package.</param>
        /// <param name="column">The column name.</param>
        /// <returns>The string value.</returns>
        public string GetPostImportValue(PackageRow packageRow, string column)
        {
            return ImportableInstance.GetImportableRow(packageRow).GetColumnAsString(column);
        }

        /// <summary>
        /// Gets the column value as a long.
        /// </summary>
        /// <param name="packageRow">The specific row to the data for in the package.</param>
        /// <param name="column">The column name.</param>
        /// <returns>The long value.</returns>
        public long GetPostImportValueAsLong(PackageRow packageRow, string column)
        {
            return ImportableInstance.GetImportableRow(packageRow).GetColumnAsLong(column);
        }

        /// <summary>
        /// Gets the column value as a long.
        /// </summary>
        /// <param name="column">The column name.</param>
        /// <returns>The long value.</returns>
        public long GetPostImportValueAsLong(string column)
        {
            return ImportableInstance.GetImportableRow(PackageRow).GetColumnAsLong(column);
        }

        /// <summary>
        /// Gets the importable instance given the <see cref="MigrationItemType"/> and post import column ID.
        /// </summary>
        /// <param name="ieType">The type of the ie.</param>
        /// <param name="postImportId">The post import id.</param>
        /// <returns>An importable instance given the IE Value Type and post import column.</returns>
        public ImportableTypeInstance GetImportableInstance(MigrationItemType ieType, long postImportId)
        {
            // Looks up across the whole import configuration, so it can reach instances of other
            // types imported earlier.
            return Configuration.GetImportableInstance(ieType, postImportId);
        }
    }
}
