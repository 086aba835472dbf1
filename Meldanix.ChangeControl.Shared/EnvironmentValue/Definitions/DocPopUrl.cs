/*
 * Registers the DocpopUrl environment value as the docpopurlstring column of the docpopurl table
 * for DocPopUrl migration items.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    public class DocPopUrl : Helpers.StaticColumnValueDefinition
    {
        public DocPopUrl() : base(EnvironmentValueType.DocpopUrl, MigrationItemType.DocPopUrl, docpopurl.TableName, "docpopurlstring")
        {
        }
    }
}
