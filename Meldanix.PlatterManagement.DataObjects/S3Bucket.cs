/*
 * Maps a stored S3 bucket record's number, name, provider number and flags, each passed straight
 * to the inherited dataObject. ProviderNum holds the same s3providernum column that S3Provider.Num
 * exposes.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3Bucket : DataObjectContainer<s3bucket>
    {
        public long Num
        {
            get { return dataObject.s3bucketnum; }
            set { dataObject.s3bucketnum = value; }
        }

        public string Name
        {
            get { return dataObject.s3bucketname; }
            set { dataObject.s3bucketname = value; }
        }

        public long ProviderNum
        {
            get { return dataObject.s3providernum; }
            set { dataObject.s3providernum = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

    }
}
