using System;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Business Information Collection History Information Class
    /// </summary>
    public class BicHistoryInfo
    {
        /// <summary>
        /// Every property reads and writes this row directly.
        /// </summary>
        private readonly sapbichistory dataObject;

        public BicHistoryInfo()
        {
            dataObject = new sapbichistory();
        }

        /// <summary>
        /// This constructor allos the calling code to create a new BicHistoryInfo object
        /// from a sapbichistory object that is created from the query from the Meldanix.Data.DataAccess class. This 
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject schema would be localized into this class.
        /// </summary>
        /// <param name="dataObject">The object from which to derive the properties of the BicHistoryInfo</param>
        public BicHistoryInfo(sapbichistory dataObject)
        {
            // The row is shared with the caller and not copied.
            this.dataObject = dataObject;
        }

        public BicHistoryInfo(long transactionId, string SAPGUID, string OnBaseGUID, long DocID)
        {
            dataObject = new sapbichistory();
            dataObject.saptransactionnum = transactionId;
            dataObject.sapguid = SAPGUID;
            dataObject.onbaseguid = OnBaseGUID;
            // DocID is stored in the itemnum column.
            dataObject.itemnum = DocID;
            // The entry date is set in UTC here only; rows built by the other constructors keep
            // whatever date they had.
            dataObject.entrydate = DateTime.UtcNow;
        }

        /// <summary>
        /// SAP GUID
        /// </summary>
        public string SapGUID
        {
            get { return dataObject.sapguid; }
            set { dataObject.sapguid = value; }
        }

        /// <summary>
        /// OnBase GUID
        /// </summary>
        public string OnBaseGUID
        {
            get { return dataObject.onbaseguid; }
            set { dataObject.onbaseguid = value; }
        }

        /// <summary>
        /// Document ID
        /// </summary>
        public long DocID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// SAP Key Type Name
        /// </summary>
        public string SAPKeyTypeName
        {
            get { return dataObject.sapkeytypename; }
            set { dataObject.sapkeytypename = value; }
        }

        /// <summary>
        /// SAP Key Value Name
        /// </summary>
        public string SAPKeyValue
        {
            get
            {
                return dataObject.sapkeyvalue;
            }
            set { dataObject.sapkeyvalue = value; }
        }

        /// <summary>
        /// The Data Object
        /// </summary>
        public sapbichistory DataObject
        {
            get { return dataObject; }
        }
    }
}
