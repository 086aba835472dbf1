/*
 * Declares a global environment value: the SYSTEMPROPERTYVALUE of the rmsystemproperties row whose
 * SYSTEMPROPERTYNAME is defaultResponsiveAppsApi, tied to no specific item type (Unknown), with
 * all lookup done by the base class.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewResponsiveAppsApi : Helpers.ConditionalGlobalValueDefinition
  {
    public WorkViewResponsiveAppsApi()
      : base(EnvironmentValueType.WorkViewResponsiveAppsApi,
             MigrationItemType.Unknown,
             rmsystemproperties.TableName,
             rmsystemproperties.Columns.SYSTEMPROPERTYVALUE,
             rmsystemproperties.Columns.SYSTEMPROPERTYNAME,
             "defaultResponsiveAppsApi")
    {
    }
  }
}
