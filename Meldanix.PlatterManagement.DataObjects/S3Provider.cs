/*
 * Maps a stored S3 provider record's name, address, region, access keys, provider and encryption
 * types, initialization vector, flags and allowed clock skew. Properties pass through to the
 * inherited dataObject, casting ObjectStoreType, S3ProviderEncryptionType and S3ProviderFlags to
 * and from long. Only Region changes a value on the way out, turning a null column into an empty
 * string. The keys are kept as stored strings, with no encryption or decryption in this class.
 */
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.ObjectStorage;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3Provider : DataObjectContainer<s3provider>
    {
        public long Num
        {
            get { return dataObject.s3providernum; }
            set { dataObject.s3providernum = value; }
        }

        public string Name
        {
            get { return dataObject.s3providername; }
            set { dataObject.s3providername = value; }
        }

        public string AddressUrl
        {
            get { return dataObject.addressurl; }
            set { dataObject.addressurl = value; }
        }

        public string Region
        {
            get 
            {
                // Callers get string.Empty rather than null, but the setter stores null unchanged,
                // so writing null reads back as empty.
                return this.dataObject.s3region == null ? string.Empty : dataObject.s3region; 
            }
            set
            {
                this.dataObject.s3region = value;
            }
        }

        public string EncryptedAccessKey
        {
            get { return this.dataObject.accesskey; }
            set { this.dataObject.accesskey = value; }
        }

        public string EncryptedSecretKey
        {
            get { return this.dataObject.secretkey; }
            set { this.dataObject.secretkey = value; }
        }

        public ObjectStoreType ProviderType
        {
            get { return (ObjectStoreType)this.dataObject.s3providertype; }
            set { this.dataObject.s3providertype = (long)value; }
        }

        public S3ProviderEncryptionType CryptoType
        {
            get { return (S3ProviderEncryptionType)this.dataObject.cryptotype;}
            set { this.dataObject.cryptotype = (long)value; }
        }

        public string IV
        {
            // The string is returned exactly as stored; any decoding is left to callers.
            get { return this.dataObject.initvectordata; }
            set { this.dataObject.initvectordata = value; }
        }

        public S3ProviderFlags Flags
        {
            get { return (S3ProviderFlags)this.dataObject.flags; }
            set { this.dataObject.flags = (long)value; }
        }

        public long AllowedClockSkew
        {
            // A raw long with no unit applied or checked here.
            get { return this.dataObject.allowedclockskew; }
            set { this.dataObject.allowedclockskew = value; }
        }
    }
}
