/*
 * Binds a StaticGlobalValueDefinition to the FTWEBSITE column of systemtable, with no item type
 * and no overrides.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class WebhitsTemplateUrl : StaticGlobalValueDefinition
    {
        /// <summary>
        /// Takes only value type, table and column, so restrictions and sensitivity come from the
        /// base.
        /// </summary>
        public WebhitsTemplateUrl() : base(
            EnvironmentValueType.WebhitsTemplateUrl,
            systemtable.TableName,
            systemtable.Columns.FTWEBSITE)
        {
        }
    }
}
