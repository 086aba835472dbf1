using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.HealthcareFormManager
{
    public class PacketOptionsDataAccess : DataAccessBase
    {
        public PacketOptionsDataAccess(string dataSourceName) : base(dataSourceName) { }

        internal PacketOptions GetPacketOptions()
        {
            // Reads the first options row; when there is none, defaults are used and IsTranslated
            // is false.
            PacketOptions packetOptions = _getPacketOptions.ExecuteAs<PacketOptions>(NewDataOperation());
            return packetOptions ?? new PacketOptions
            {
                IsTranslated = false,
            };
        }

        #region queries

        private static Meldanix.Data.StaticQuery.IQuery _getPacketOptions =
            Meldanix.Data.StaticQuery.Select
                .From<prfpacketoptions>()
            .EndQuery;
        #endregion
    }
}
