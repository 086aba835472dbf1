using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    public partial class DataCaptureDataAccess : DataAccessBase
    {
    }
}
