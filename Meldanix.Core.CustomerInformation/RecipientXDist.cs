/*
 * Wraps a recipientxdist row that joins a recipient number to a distribution process and a process
 * class, with keywords, distribution flags, copy count, delivery info and site code. A static
 * lookup fetches these rows through the customer information data access service. The public
 * constructor wraps a loaded row, while the internal constructors fill a row field by field, each
 * longer one chaining to a shorter one. Unlike the other wrappers here, it exposes no ID and
 * defines no equality.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.CustomerInformation
{
    public class RecipientXDist : CoreDataObjectContainerDataSourceBased<recipientxdist>
    {
        /// <summary>
        /// Gets the data access factory from the registry singleton and creates a service for
        /// dataSourceName on every call. When usingDisplayColumns is true it tries the keyword
        /// query first and keeps only its first row, so three matches yield a one-item list. If
        /// that query returns nothing, or display columns are off, the keyword-free query result is
        /// returned as is.
        /// </summary>
        public static RecipientXDistList GetRecipientXDistInfo(string dataSourceName, long recipientNum, long distProcessNum, long processClassNum, bool usingDisplayColumns, string idKeywords)
        {
            var factory = CustomerInformationDataAccessRegistry.Instance.GetService();
            ICustomerInformationDataAccess dataAccessService = factory.Create(dataSourceName);

            if (usingDisplayColumns)
            {
                RecipientXDistList recipientList = dataAccessService.GetRecipientXDistInfoWithKeywords(recipientNum, distProcessNum, processClassNum, idKeywords);

                if (recipientList.HasItems())
                {
                    // Take(1) is wrapped in a new list, so the caller gets a separate list rather
                    // than the one the service returned.
                    RecipientXDistList returnList = new RecipientXDistList(recipientList.Take(1));

                    return returnList;
                }

                return dataAccessService.GetRecipientXDistInfoNoKeywords(recipientNum, distProcessNum, processClassNum);
            }
            else
            {
                return dataAccessService.GetRecipientXDistInfoNoKeywords(recipientNum, distProcessNum, processClassNum);
            }
        }

        [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public RecipientXDist()
        { }

        public RecipientXDist(string dataSourceName, recipientxdist dataObject)
            : base(dataObject)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObject, "dataobject");
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Sets only the three key columns on dataObject; the longer constructors below run this
        /// body first and then set their own columns.
        /// </summary>
        internal RecipientXDist(long recipientNum, long distProcessNum, long processClassNum)
        {
            dataObject.recipientnum = recipientNum;
            dataObject.distprocessnum = distProcessNum;
            dataObject.processclassnum = processClassNum;
        }

        internal RecipientXDist(long recipientNum, long distProcessNum, long processClassNum, string idKeywords)
            : this(recipientNum, distProcessNum, processClassNum)
        {
            dataObject.idkeywords = idKeywords;
        }

        internal RecipientXDist(long recipientNum, long distProcessNum, long processClassNum, long distributionFlags, string siteCode, long numberCopies, long stmtDelivInfoNum)
            : this(recipientNum, distProcessNum, processClassNum)
        {
            dataObject.distributionflags = distributionFlags;
            dataObject.sitecode = siteCode;
            dataObject.numbercopies = numberCopies;
            dataObject.stmtdelivinfonum = stmtDelivInfoNum;
        }

        /// <summary>
        /// Chains through the seven-argument constructor, which chains to the three-argument one,
        /// so keys, flags, site code, copies and delivery info are all set before idkeywords.
        /// </summary>
        internal RecipientXDist(long recipientNum, long distProcessNum, long processClassNum, string idKeywords, long distributionFlags, string siteCode, long numberCopies, long stmtDelivInfoNum)
            : this (recipientNum, distProcessNum, processClassNum, distributionFlags, siteCode, numberCopies, stmtDelivInfoNum)
        {
            dataObject.idkeywords = idKeywords;
        }

        public long RecipientNum
        {
            get { return dataObject.recipientnum; }
        }

        public long DistProcessNum
        {
            get { return dataObject.distprocessnum; }
        }

        public string IDKeywords
        {
            get { return dataObject.idkeywords; }
        }

        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
        }

        public long NumberCopies
        {
            get { return dataObject.numbercopies; }
        }

        public long StmtDelivInfoNum
        {
            get { return dataObject.stmtdelivinfonum; }
        }

        public long ProcessClassNum
        {
            get { return dataObject.processclassnum; }
        }

        public string CustomerID
        {
            get { return dataObject.customerid; }
        }

        public string SiteCode
        {
            get { return dataObject.sitecode; }
        }

        public long Accounts
        {
            get { return dataObject.accounts; }
        }
    }
}
