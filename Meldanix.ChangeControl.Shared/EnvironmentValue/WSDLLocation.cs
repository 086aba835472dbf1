/*
 * Declares the WSDL location environment value for web service migration items. The value is read
 * from the WSDLLOCATION column of the wfwebserviceinfo table through the shared static column
 * definition base.
 */
using Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions.Helpers;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue {
    class WSDLLocation : StaticColumnValueDefinition {
        public WSDLLocation() : base(EnvironmentValueType.WSDLLocation, MigrationItemType.WebService.AsEnumerable(), wfwebserviceinfo.TableName, wfwebserviceinfo.Columns.WSDLLOCATION) { }
    }
}
