using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  /// <summary>
  /// Rewrites DataPresenterBehaviors values saved as enum names into their numeric form. Check mode
  /// only logs the problem. Update mode also writes it back.
  /// </summary>
  internal class DataPresenterBehaviors_StringInsteadOfNumberUpdate : WorkViewDoctorTestBase, IWorkViewDoctorSubTest
  {
    #region Members
    private ISession _session;
    private readonly IComponentDataAccess _componentDataAccess;
    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session"></param>
    /// <param name="coreAbsStrings"></param>
    /// <param name="componentDataAccess"></param>
    public DataPresenterBehaviors_StringInsteadOfNumberUpdate(ISession session, ICoreAbsStrings coreAbsStrings, IComponentDataAccess componentDataAccess) :
      base(coreAbsStrings)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session), null);

      _session = session;
      _componentDataAccess = componentDataAccess;
    }
    #endregion

    /// <summary>
    /// Will run the sub test.  Returns true if a change occured, false otherwise.
    /// </summary>
    /// <param name="mode">Update or check only</param>
    /// <returns></returns>
    public async Task<bool> Run(WVResultsLogItem logItem, WorkViewDoctorMode mode)
    {
      return await Task.Run(() =>
      {
        bool bChange = false;
        var components = _componentDataAccess.GetActiveComponentsByTypeList(_session.DataSourceName, new List<ComponentType>() { ComponentType.DataPresenter });
        foreach (var comp in components)
        {
          // Each component is still visited after a change is found, so every malformed component
          // gets logged, not just the first.
          if (this.PerformUpdates(comp, _componentDataAccess, mode, logItem))
            bChange = true;
        }

        return bChange;
      });
    }

    /// <summary>
    /// Performs update for each component.  Returns a TRUE or FALSE value that a change was made.  False indicates no change.
    /// </summary>
    /// <param name="component">Component</param>
    /// <param name="componentDataAccess">Component Data Access</param>
    /// <param name="mode">Update Mode</param>
    /// <param name="logItem">Log item</param>
    /// <returns>True if a change was made, false if not</returns>
    private bool PerformUpdates(IV3Component component, IComponentDataAccess componentDataAccess, WorkViewDoctorMode mode, WVResultsLogItem logItem)
    {
      bool changed = false;
      string originalPropertyValue = component.GetPropertyValueAsString(ComponentProperty.DataPresenterBehaviors);
      ComponentDataPresenterBehaviors valueToUse = default;
      // Only a value that is not a whole number but does parse as an enum name counts as
      // malformed. Enum.TryParse accepts names and comma-separated name lists, so "A, B" becomes
      // the combined flags. A numeric string is skipped even when it matches no defined flag.
      if (!long.TryParse(originalPropertyValue, out long val) && Enum.TryParse(originalPropertyValue, out ComponentDataPresenterBehaviors bvalue))
      {
        changed = true;
        valueToUse = bvalue;
      }

      if (changed)
      {
        if (mode == WorkViewDoctorMode.SaveChanges)
        {
          // FirstOrDefault cannot return null here, because the property was just read as a
          // parseable string from this same component.
          IComponentProp prop = component.Properties.FirstOrDefault(o => o.ComponentPropertyType == ComponentProperty.DataPresenterBehaviors);
          // The enum is stored as its numeric value in text form. For example, a stored name whose
          // enum value is 4 is written back as "4".
          prop.Value = Convert.ToInt64(valueToUse).ToString();
          componentDataAccess.Update(_session.DataSourceName, prop.GetDataObjectCopy());
          logItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_COMPONENT_PROP_DP_BEHAV_STRING_PERFORM", component.ID), WVLogIconType.Information));
        }
        else
          logItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_COMPONENT_PROP_DP_BEHAV_STRING_ANALYZE", component.ID), WVLogIconType.Information));
      }
      // Returns true in check mode as well. It means a problem was found, not that one was saved.
      return changed;
    }
  }
}
