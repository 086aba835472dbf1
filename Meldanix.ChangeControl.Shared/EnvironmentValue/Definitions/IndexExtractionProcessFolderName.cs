/*
 * Maps the IndexExtractionProcessFolderName environment value onto the filename column of
 * exindexcfg for IndexExtractionProcess migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class IndexExtractionProcessFolderName : StaticColumnValueDefinition
    {
        /// <summary>
        /// The column is given as the literal "filename" rather than a Columns member, so a rename
        /// would not be caught at compile time.
        /// </summary>
        public IndexExtractionProcessFolderName()
            : base(EnvironmentValueType.IndexExtractionProcessFolderName,
                MigrationItemType.IndexExtractionProcess,
                exindexcfg.TableName, "filename")
        {
        }
    }
}
