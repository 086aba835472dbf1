/*
 * Loads the single medical system settings object through the data operation's typed Select. When
 * none is stored, it falls back to a newly constructed MedicalSystemSettings with its default
 * values and writes a trace message, so GetMedicalSystemSettings does not hand null to its
 * callers.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using System.Linq;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.Healthcare.Data
{
    internal class MedicalSystemSettingsDataAccess : DataAccessBase
    {
        public MedicalSystemSettingsDataAccess(string datasourceName)
            : base(datasourceName) { }

        public MedicalSystemSettings GetMedicalSystemSettings()
        {
            var settings = NewDataOperation().Select<MedicalSystemSettings>();
            if(settings == null)
            {
                settings = new MedicalSystemSettings();
                DiagnosticsLogger.WriteTraceMessage("No medical system settings found, using default values.");
            }

            return settings;
        }
    }
}
