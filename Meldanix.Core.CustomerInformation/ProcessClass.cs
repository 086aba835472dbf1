/*
 * Read-only view over a processclass row from a named data source, exposing its number, name,
 * institution, linked distribution process, statement delivery info and format numbers, external
 * class name and site code. Equality compares only the processclassnum ID.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
    public class ProcessClass : CoreDataObjectContainerDataSourceBased<processclass>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, System.IEquatable<ProcessClass>
    {
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ProcessClass()
        { }

        /// <summary>
        /// Public, unlike the internal constructor of DistProcess, so code outside this assembly
        /// can wrap a processclass row; the data source name is kept in DataSourceName.
        /// </summary>
        public ProcessClass(string dataSourceName, processclass dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }        
       
        public long ID
        {
            get { return dataObject.processclassnum; }
        }

        public string Name
        {
            get { return dataObject.processclassname; }
        }

        public bool Equals(ProcessClass other)
        {
            return ID.Equals(other.ID);
        }

        public long Institution
        {
            get { return dataObject.institution; }
        }

        /// <summary>
        /// Reads distprocessnum, the same column name that DistProcess exposes as its ID.
        /// </summary>
        public long DistProcessNum
        {
            get { return dataObject.distprocessnum; }
        }

        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
        }

        /// <summary>
        /// Reads stmtdelivinfonum, the same column name that StmtDeliveryInfo exposes as its ID.
        /// </summary>
        public long StmtDelivInfoNum
        {
            get { return dataObject.stmtdelivinfonum; }
        }

        public long StatementNum
        {
            get { return dataObject.statementnum; }
        }

        public long StmtFormatNum
        {
            get { return dataObject.stmtformatnum; }
        }

        public string ExternalClassName
        {
            get { return dataObject.externalclassname; }
        }

        public string SiteCode
        {
            get { return dataObject.sitecode; }
        }
    }
}
