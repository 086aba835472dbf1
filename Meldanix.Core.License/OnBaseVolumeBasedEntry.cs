/*
 * Maps the abstract license-entry properties of LicenseEntryBase onto fields of an lmlog data
 * object, and stamps each row with an encrypted copy of its own fields before it is saved. Most
 * properties are write-only setters. The concrete classes differ only in the license type their
 * constructors assign.
 */
using System;

using FenteLor;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.Data;
using Meldanix.Impersonation;

namespace Meldanix.Core.License
{
    public abstract class OnBaseVolumeBasedEntry : LicenseEntryBase<lmlog>
    {
        protected OnBaseVolumeBasedEntry()
        {
        }

        /// <summary>
        /// This property is both read and written: subclass constructors set it, and computeHash
        /// reads it back through the data object.
        /// </summary>
        protected override Int64 LicenseType
        {
            get
            {
                return _dataObject.licensetype;
            }
            set
            {
                _dataObject.licensetype = value;
            }
        }

        protected override DateTime LogTime
        {
            set
            {
                _dataObject.logdate = value;
            }
        }

        protected override Int64 WorkstationId
        {
            set
            {
                _dataObject.lmevrecordernum = value;
            }
        }

        protected override Int64 UsageCount
        {
            set
            {
                _dataObject.usagecount = value;
            }
        }


        protected override String Hashcode
        {
            set
            {
                _dataObject.lmtxhash = value;
            }
        }

        protected override Int64 CryptoType
        {
            set
            {
                _dataObject.cryptotype = value;
            }
        }

        public override Int64 BillingType
        {
            set
            {
                _dataObject.objecttype = value;
            }
        }

        public override Int64 PortalId
        {
            set
            {
                _dataObject.objectkey = value;
            }
        }

        public override Int64 UserId
        {
            set
            {
                _dataObject.transactionkey = value;
            }
        }

        /// <summary>
        /// Read-only view of the row number. computeHash includes whatever value it holds at save
        /// time.
        /// </summary>
        public Int64 ID
        {
            get
            {
                return _dataObject.lmlognum;
            }
        }

        protected override Int64 ProcessFlag
        {
            set
            {
                _dataObject.processflag = value;
            }
        }
        /// <summary>
        /// The stamp is computed before base.OnBeforeSave, so it reflects the field values held at
        /// that point.
        /// </summary>
        protected override void OnBeforeSave()
        {
            computeHash();
            base.OnBeforeSave();
        }

        private void computeHash()
        {
            // Each field becomes text through its ToString (the current culture applies to
            // logdate), and the nine values are joined without separators in this fixed order.
            // Changing the order or the set of fields changes the stored value for identical data.
            string hashFormattedData = string.Concat(_dataObject.lmlognum,
                                       _dataObject.logdate,
                                       _dataObject.lmevrecordernum,
                                       _dataObject.licensetype,
                                       _dataObject.objecttype,
                                       _dataObject.objectkey,
                                       _dataObject.transactionkey,
                                       _dataObject.usagecount,
                                       _dataObject.processflag);

            // Encrypts the text with the license-context helper for this entry's data source. The
            // ciphertext goes to lmtxhash and the algorithm ID to cryptotype, so the row records
            // which algorithm produced it.
            CryptoHelper helper = CryptoHelper.CreateCryptoHelper((CryptoDataAccessProvider)DataSourceName, CryptoContext.License);
            CryptoProperties props = helper.Encrypt(hashFormattedData);
            Hashcode = props.EncryptedValue;
            CryptoType = props.AlgorithmID.Value;
        }
    }

    public class WebServicesPublishingLogItem : OnBaseVolumeBasedEntry
    {
        public WebServicesPublishingLogItem()
        {
            // Sets the type that every web service publishing row is saved with, unless a subclass
            // constructor overwrites it.
            LicenseType = (Int64)LicenseEntryType.WebServicePublishing;
        }
    }

    public class ExternalAccessClientLogItem : OnBaseVolumeBasedEntry
    {
        public ExternalAccessClientLogItem()
        {
            LicenseType = (Int64)LicenseEntryType.ExternalAccessClient;
        }
    }

    public class ICAPLogItem : OnBaseVolumeBasedEntry
    {
        public ICAPLogItem()
        {
            LicenseType = (Int64)LicenseEntryType.ICAP;
        }
    }

    public class WspEnterpriseLogItem : WebServicesPublishingLogItem
    {
        public WspEnterpriseLogItem()
        {
            // The base constructor has already set WebServicePublishing, and this assignment
            // overwrites it, so saved rows carry WspEnterprise.
            LicenseType = (Int64)LicenseEntryType.WspEnterprise;
        }
    }
}
