/*
 * A collection type for RegisteredServer objects that adds only a parameterless constructor.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class RegisteredServerList : DataObjectList<RegisteredServer>
    {
        public RegisteredServerList()
            : base() { }
    }
}
