/*
 * Read-only view over a distprocess row from a named data source; two instances are equal when
 * their distprocessnum IDs match, whatever their data source.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
    public class DistProcess : CoreDataObjectContainerDataSourceBased<distprocess>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, System.IEquatable<DistProcess>
    {
        /// <summary>
        /// Obsolete with error set to true, so any direct call fails to compile; only
        /// reflection-style creation can reach this constructor.
        /// </summary>
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DistProcess()
        { }

        internal DistProcess(string dataSourceName, distprocess dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }        
       
        public long ID
        {
            get { return dataObject.distprocessnum; }
        }

        public string Name
        {
            get { return dataObject.distprocessname; }
        }

        public bool Equals(DistProcess other)
        {
            return ID.Equals(other.ID);
        }

        public bool IsDefault
        {
            // True only when isdefault is exactly 1; 0, 2 or any other value reads as false.
            get { return dataObject.isdefault == 1; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
        }

    }
}
