/*
 * Declares a global environment value: the SYSTEMPROPERTYVALUE of the rmsystemproperties row whose
 * SYSTEMPROPERTYNAME is defaultWorkviewWebAPIPath, tied to no specific item type (Unknown), with
 * lookup done by the base class.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewWebApi : Helpers.ConditionalGlobalValueDefinition
  {
    public WorkViewWebApi()
      : base(EnvironmentValueType.WorkViewWebApi,
             MigrationItemType.Unknown,
             rmsystemproperties.TableName,
             rmsystemproperties.Columns.SYSTEMPROPERTYVALUE,
             rmsystemproperties.Columns.SYSTEMPROPERTYNAME,
             "defaultWorkviewWebAPIPath")
    {
    }
  }
}
