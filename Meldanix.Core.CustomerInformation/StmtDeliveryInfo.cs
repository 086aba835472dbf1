/*
 * Read-only view over a stmtdeliveryinfo row from a named data source: a long subject and message,
 * flags, institution, up to three attachments and a mask character. Every property returns its
 * column unchanged, and two instances are equal when their stmtdelivinfonum IDs match.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
    public class StmtDeliveryInfo : CoreDataObjectContainerDataSourceBased<stmtdeliveryinfo>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, System.IEquatable<StmtDeliveryInfo>
    {
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public StmtDeliveryInfo()
        { }

        /// <summary>
        /// Internal, so only this assembly wraps these rows; the base receives dataObject before
        /// the null checks in the body run.
        /// </summary>
        internal StmtDeliveryInfo(string dataSourceName, stmtdeliveryinfo dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }        
       
        /// <summary>
        /// Reads stmtdelivinfonum, the column name that ProcessClass, RecipientXDist and
        /// StmtRecipient also expose as StmtDelivInfoNum.
        /// </summary>
        public long ID
        {            
            get{ return dataObject.stmtdelivinfonum; }		
        }

        public string Name
        {
            get { return dataObject.stmtdelivinfoname; }
        }

        public bool Equals(StmtDeliveryInfo other)
        {            
            return ID.Equals(other.ID);
        }

        public string LongSubject
        {
            get { return dataObject.longsubject; }
        }

        public string LongMessage
        {
            get { return dataObject.longmessage; }
        }

        public long StmtDelInfoFlags
        {
            get { return dataObject.stmtdelinfoflags; }
        }

        public long Institution
        {
            get { return dataObject.institution; }
        }

        /// <summary>
        /// The three attachment slots are parallel: AttachItemNumN, AttachNameN and AttachFormatN
        /// read the columns with the same suffix, so slot 2 comes from attachitemnum2, attachname2
        /// and attachformat2.
        /// </summary>
        public long AttachItemNum1
        {
            get { return dataObject.attachitemnum1; }
        }

        public long AttachItemNum2
        {
            get { return dataObject.attachitemnum2; }
        }

        public long AttachItemNum3
        {
            get { return dataObject.attachitemnum3; }
        }
        
        public string AttachName1
        {
            get { return dataObject.attachname1; }
        }

        public string AttachName2
        {
            get { return dataObject.attachname2; }
        }

        public string AttachName3
        {
            get { return dataObject.attachname3; }
        }

        public long AttachFormat1
        {
            get { return dataObject.attachformat1; }
        }

        public long AttachFormat2
        {
            get { return dataObject.attachformat2; }
        }

        public long AttachFormat3
        {
            get { return dataObject.attachformat3; }
        }

        /// <summary>
        /// Returned as a string, not a char, exactly as stored.
        /// </summary>
        public string MaskChar
        {
            get { return dataObject.maskchar; }
        }
    }
}
