/*
 * Maps the MedDocPopUrl environment value onto the meddocpopurl column of medpophostedcontent for
 * MPDocumentApp migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class MedicalRecordsDocPopUrl : StaticColumnValueDefinition
    {
        /// <summary>
        /// The column is named by a string literal rather than a Columns member.
        /// </summary>
        public MedicalRecordsDocPopUrl() : base(EnvironmentValueType.MedDocPopUrl, MigrationItemType.MPDocumentApp,
            medpophostedcontent.TableName, "meddocpopurl")
        {
        }
    }
}
