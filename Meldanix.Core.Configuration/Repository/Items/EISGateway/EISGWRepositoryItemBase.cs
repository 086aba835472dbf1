/*
 * Serves as the shared base type for the EIS Gateway repository items and passes the repository
 * item attribute it is given through to the general repository item base.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Configuration.Repository;
using FenteLor;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    class EISGWRepositoryItemBase : RepositoryItemBase
    {
        public EISGWRepositoryItemBase(RepositoryItemAttribute attrib) : base(attrib) { }
    }
}
