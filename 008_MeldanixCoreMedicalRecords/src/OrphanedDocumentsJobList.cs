using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// An OrphanedDocumentsJobList
    /// </summary>
    internal class OrphanedDocumentsJobList 
        : DataObjectList<OrphanedDocumentsJob>
    {
        public OrphanedDocumentsJobList()
        {}

        public OrphanedDocumentsJobList(string dataSourceName)
            : this()
        {
            // The name is kept only for this list; the parameterless constructor leaves it null.
            DataSourceName = dataSourceName;
        }

        private string DataSourceName { get; }
    }
}
