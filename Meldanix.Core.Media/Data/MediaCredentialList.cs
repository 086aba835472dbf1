/*
 * Typed list container for credential objects, adding nothing to its base list.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    public class MediaCredentialList : DataObjectList<MediaCredential>
    {
        public MediaCredentialList()
            : base()
        {
        }
    }
}
