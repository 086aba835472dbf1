/*
 * Wraps a stmtrecipient row from a named data source: recipient name, institution, statement
 * number, postal, fax and email contacts, delivery settings and dates. A row loaded elsewhere is
 * wrapped through the public constructor, while the internal constructors fill a new row's fields
 * directly. The PDF password is decrypted on every read. All other properties return their columns
 * unchanged, and equality compares only the recipientnum ID.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.CustomerInformation
{
    public class StmtRecipient : CoreDataObjectContainerDataSourceBased<stmtrecipient>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, System.IEquatable<StmtRecipient>
    {
        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public StmtRecipient()
        { }

        /// <summary>
        /// Public, so code outside this assembly can wrap an existing row; dataObject reaches the
        /// base before the null checks in the body run.
        /// </summary>
        public StmtRecipient(string dataSourceName, stmtrecipient dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Writes the name, institution and last-update columns and leaves recipientnum, and so ID,
        /// as it is.
        /// </summary>
        internal StmtRecipient(string dataSourceName, string recipientName, long institutionNum, System.DateTime lastUpdate)
        {
            this.DataSourceName = dataSourceName;
            dataObject.recipientname = recipientName;
            dataObject.institution = institutionNum;
            dataObject.lastupdate = lastUpdate;
        }

        /// <summary>
        /// The parameter order differs from the property order: faxNum comes before email, and
        /// emailCc1 sits between address2 and address3, so positional callers must follow this
        /// list. Every value, pdfPassword included, is copied unchanged into the column of the same
        /// name.
        /// </summary>
        internal StmtRecipient(string dataSourceName, string recipientName, long institutionNum, string faxNum, string email, string address1, string address2, string emailCc1, string address3, string pdfPassword, string greetingName, System.DateTime lastUpdate)
            : this(dataSourceName, recipientName, institutionNum, lastUpdate)
        {
            dataObject.email = email;
            dataObject.faxnum = faxNum;
            dataObject.address1 = address1;
            dataObject.address2 = address2;
            dataObject.emailcc1 = emailCc1;
            dataObject.address3 = address3;
            dataObject.pdfpassword = pdfPassword;
            dataObject.greetingname = greetingName;
        }
        
        /// <summary>
        /// Only recipientnum is compared, so two wrappers of the same recipient from different data
        /// sources are equal.
        /// </summary>
        public bool Equals(StmtRecipient other)
        {
            return ID.Equals(other.ID);
        }

        public long ID
        {
            get { return dataObject.recipientnum; }
        }

        public string Name
        {
            get { return dataObject.recipientname; }
        }

        public long StatementNum
        {
            get { return dataObject.statementnum; }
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

        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
        }

        public string IDKeywords
        {
            get { return dataObject.idkeywords; }
        }

        public long NumberCopies
        {
            get { return dataObject.numbercopies; }
        }

        public long StmtDelivInfoNum
        {
            get { return dataObject.stmtdelivinfonum; }
        }

        public string EmailCc1
        {
            get { return dataObject.emailcc1; }
        }

        public string EmailCc2
        {
            get { return dataObject.emailcc2; }
        }

        public string FaxNumCc1
        {
            get { return dataObject.faxnumcc1; }
        }

        public long DeliveryPriority
        {
            get { return dataObject.deliverypriority; }
        }

        public long DeliveryTimeFrame
        {
            get { return dataObject.deliverytimeframe; }
        }

        /// <summary>
        /// Each read creates a CryptoHelper for this data source with the recipient email-password
        /// context, not the one DocDistributionHistory uses. It then decrypts the stored value with
        /// initvectordata as entropy and cryptotype as algorithm ID. Nothing is cached.
        /// </summary>
        public string PDFPassword
        {
            get
            {
                CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(this.DataSourceName, CryptoContext.CRYPTO_CONTEXT_CST_RECIP_EMAILPASS);
                CryptoProperties props = new CryptoProperties
                {
                    EncryptedValue = dataObject.pdfpassword,
                    Entropy = dataObject.initvectordata,
                    AlgorithmID = dataObject.cryptotype
                };
                return cryptoHelper.Decrypt(props);
            }
        }

        /// <summary>
        /// Raw algorithm ID column that PDFPassword passes to Decrypt.
        /// </summary>
        public long CryptoType
        {
            get { return dataObject.cryptotype; }
        }

        public string InitVectorData
        {
            get { return dataObject.initvectordata; }
        }

        public long Institution
        {
            get { return dataObject.institution; }
        }

        public string GreetingName
        {
            get { return dataObject.greetingname; }
        }

        public System.DateTime LastUpdate
        {
            get { return dataObject.lastupdate; }
        }

        public System.DateTime LastDistDate
        {
            get { return dataObject.lastdistdate; }
        }
    }
}
