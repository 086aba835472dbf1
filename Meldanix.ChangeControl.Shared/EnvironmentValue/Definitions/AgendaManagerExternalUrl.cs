/*
 * Registers the AgendaManagerExternalUrl environment value as the EXTVOTINGSERVERURL column of the
 * amsettings table, passing no migration item type to its base.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class AgendaManagerExternalUrl : Helpers.StaticGlobalValueDefinition
    {
        public AgendaManagerExternalUrl() : base(EnvironmentValueType.AgendaManagerExternalUrl, amsettings.TableName, amsettings.Columns.EXTVOTINGSERVERURL)
        {
        }
    }
}
