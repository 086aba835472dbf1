/*
 * Concrete OemUser that adds nothing and passes its data source name to the base constructor.
 */
using Meldanix.Oem;
using Meldanix.Types;

namespace Meldanix.Core
{
    public class DefaultOemUser : OemUser
    {
        public DefaultOemUser(string dataSourceName) : base(dataSourceName)
        {
        }
    }
}
