using Meldanix.Core.Applications.Extensions;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    internal partial class MinutesDataAccess : DataAccessBase
    {
    }
}
