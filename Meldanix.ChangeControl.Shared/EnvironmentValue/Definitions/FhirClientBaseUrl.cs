/*
 * Maps the FhirClientBaseUrl environment value type onto the base URL column of fhirclienttemplate
 * for FhirClientTemplate migration items.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class FhirClientBaseUrl : StaticColumnValueDefinition
    {
        /// <summary>
        /// Adds nothing to the base class, so the base alone decides how the column is used.
        /// </summary>
        public FhirClientBaseUrl() : base(EnvironmentValueType.FhirClientBaseUrl, MigrationItemType.FhirClientTemplate,
            fhirclienttemplate.TableName, fhirclienttemplate.Columns.FHIRCLIENTBASEURL)
        {
        }
    }
}
