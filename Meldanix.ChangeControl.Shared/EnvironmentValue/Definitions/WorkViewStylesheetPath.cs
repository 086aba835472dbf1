/*
 * Declares a global environment value: the SYSTEMPROPERTYVALUE of the rmsystemproperties row whose
 * SYSTEMPROPERTYNAME is styleSheetPath, tied to no specific item type (Unknown), with all lookup
 * done by the base class.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using FenteLor;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkViewStylesheetPath : Helpers.ConditionalGlobalValueDefinition
  {
    public WorkViewStylesheetPath()
      : base(EnvironmentValueType.WorkViewStylesheetPath,
             MigrationItemType.Unknown,
             rmsystemproperties.TableName,
             rmsystemproperties.Columns.SYSTEMPROPERTYVALUE,
             rmsystemproperties.Columns.SYSTEMPROPERTYNAME,
             "styleSheetPath")
    {
    }
  }
}
