/*
 * Maps the InstitutionEmail environment value onto the email column of institutions for
 * Institution migration items, and identifies each institution row by its INSTITUTION number.
 */
using Meldanix.ChangeControl.Shared.TestSystemCreation;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class InstitutionEmail
        : StaticColumnValueDefinition, IRowIdentifier
    {
        public InstitutionEmail()
        : base(EnvironmentValueType.InstitutionEmail, MigrationItemType.Institution,
           institutions.TableName, "email")
        {
        }

        /// <summary>
        /// The id comes from the INSTITUTION column of the wrapped row's data, read as a long.
        /// </summary>
        public long GetRowId(TscRowWrapper row)
        {
            return row.Data.GetValueAsLong(institutions.Columns.INSTITUTION);
        }
    }
}
