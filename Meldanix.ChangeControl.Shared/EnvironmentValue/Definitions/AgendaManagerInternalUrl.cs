/*
 * Registers the AgendaManagerInternalUrl environment value as the INTVOTINGSERVERURL column of the
 * amsettings table, passing no migration item type to its base.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class AgendaManagerInternalUrl : Helpers.StaticGlobalValueDefinition
    {
        public AgendaManagerInternalUrl() : base(EnvironmentValueType.AgendaManagerInternalUrl, amsettings.TableName, amsettings.Columns.INTVOTINGSERVERURL)
        {
        }
    }
}
