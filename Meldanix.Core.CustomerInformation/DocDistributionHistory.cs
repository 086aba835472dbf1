/*
 * Read-only view over a distributionhistory row from a named data source, carrying job, recipient,
 * address, fax, email, send date, attempt and flag columns. Most properties return a column
 * unchanged; the PDF password is the exception and is decrypted on each read. Two instances are
 * equal when their distributejobnum values match.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
    public class DocDistributionHistory : CoreDataObjectContainerDataSourceBased<distributionhistory>, IDataIndexedById, ICoreObjectIndexedById, System.IEquatable<DocDistributionHistory>
    {
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DocDistributionHistory()
        { }

        /// <summary>
        /// The base constructor receives dataObject before these checks run, since a base
        /// initializer always executes ahead of the constructor body.
        /// </summary>
        internal DocDistributionHistory(string dataSourceName, distributionhistory dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }        
       
        public long DistributeJobNum
        {
            get { return dataObject.distributejobnum; }
        }

        public long JobNum
        {
            get { return dataObject.jobnum; }
        }

        public long RecipientNum
        {
            get { return dataObject.recipientnum; }
        }

        public long JobType
        {
            get { return dataObject.jobtype; }
        }

        public string Address1
        {
            get { return dataObject.address1; }
        }

        public string Address2
        {
            get { return dataObject.address2; }
        }

        public string Address3
        {
            get { return dataObject.address3; }
        }

        public string FaxNum
        {
            get { return dataObject.faxnum; }
        }

        public string Email
        {
            get { return dataObject.email; }
        }

        public string EmailCc1
        {
            get { return dataObject.emailcc1; }
        }

        public string EmailCc2
        {
            get { return dataObject.emailcc2; }
        }

        public System.DateTime DateSent
        {
            get { return dataObject.datesent; }
        }

        public long ItemNum
        {
            get { return dataObject.itemnum; }
        }

        public long Attempt
        {
            get { return dataObject.attempt; }
        }

        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
        }

        public long DeliveryInfoNum
        {
            get { return dataObject.deliveryinfonum; }
        }
        
        public string PDFPassword
        {
            // A new CryptoHelper is created on every read, scoped to this object's data source and
            // the distribution email-password context; nothing is cached, so each access repeats
            // the decryption.
            get
            {
                CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(this.DataSourceName, CryptoContext.CRYPTO_CONTEXT_CST_DIST_EMAILPASS);
                // Decrypt receives the stored ciphertext together with the row's initvectordata as
                // entropy and cryptotype as algorithm ID; InitVectorData and CryptoType below
                // expose those same raw columns.
                CryptoProperties props = new CryptoProperties
                {
                    EncryptedValue = dataObject.pdfpassword,
                    Entropy = dataObject.initvectordata,
                    AlgorithmID = dataObject.cryptotype
                };
                return cryptoHelper.Decrypt(props);
            }
        }

        public long CryptoType
        {
            get { return dataObject.cryptotype; }
        }

        public string InitVectorData
        {
            get { return dataObject.initvectordata; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary>
        /// ID reads the same column as DistributeJobNum, so both always return the same value.
        /// </summary>
        public long ID
        {
            get { return dataObject.distributejobnum; }
        }

        /// <summary>
        /// Only ID is compared; DataSourceName and every other column are ignored.
        /// </summary>
        public bool Equals(DocDistributionHistory other)
        {
            return ID.Equals(other.ID);
        }
    }
}
