/*
 * A collection of S3Provider objects with only a parameterless constructor.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class S3ProviderList : DataObjectList<S3Provider>
    {
        public S3ProviderList() : base() { }
    }
}
