/*
 * Gives active DataPresenter components in the session's data source a DataPresenterBehaviors
 * value chosen from their data source type. Run loads those components and picks the ones whose
 * behaviors property reads as null, or parses as a whole number with none of the
 * ParentPositionIsLast, PersistParentPosition or PreventGoToOnFirstExpand flags set, and hands
 * each to PerformUpdates. PerformUpdates only logs in analysis mode; in SaveChanges mode it writes
 * the chosen value by updating the existing property row or inserting a new one with a freshly
 * generated key. Run returns true when any component was picked.
 */
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests
{
  internal class FixMissingComponentDataPresenterBehavior : WorkViewDoctorTestBase, IWorkViewDoctorSubTest
  {
    #region Members
    private ISession _session;
    private readonly IComponentDataAccess _componentDataAccess;
    private readonly IHelperObjectFactory _helperObjectFactory;
    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session"></param>
    /// <param name="strings"></param>
    /// <param name="componentDataAccess"></param>
    /// <param name="helperObjectFactory"></param>
    public FixMissingComponentDataPresenterBehavior(ISession session, ICoreAbsStrings strings, IComponentDataAccess componentDataAccess,
      IHelperObjectFactory helperObjectFactory) :
      base(strings)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session), null);

      _session = session;
      _componentDataAccess = componentDataAccess;
      _helperObjectFactory = helperObjectFactory;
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
          //simply fix any data presenter component that does not have the property yet.
          if (comp.GetPropertyValueAsString(ComponentProperty.DataPresenterBehaviors) == null)
          {
            // PerformUpdates looks up the property row itself, so this path works whether or not a
            // row for the property exists.
            bChange = true;
            this.PerformUpdates(comp, _componentDataAccess, mode, logItem);
          }
          else
          {
            //if it has the property but none of these behavior flags are set, set the behavior based on the data source type.
            if (long.TryParse(comp.GetPropertyValueAsString(ComponentProperty.DataPresenterBehaviors), out long behavVal) &&
              !behavVal.IsFlagSet(ComponentDataPresenterBehaviors.ParentPositionIsLast) &&
              !behavVal.IsFlagSet(ComponentDataPresenterBehaviors.PersistParentPosition) &&
              !behavVal.IsFlagSet(ComponentDataPresenterBehaviors.PreventGoToOnFirstExpand))
            {
              // Reached when the stored text parses as a long with none of the three flags set;
              // text that does not parse, such as an enum name, is left alone here.
              bChange = true;
              this.PerformUpdates(comp, _componentDataAccess, mode, logItem);
            }
          }
        }

        // True as soon as one component is picked, even if PerformUpdates then logs an unsupported
        // data source type and writes nothing.
        return bChange;
      });
    }

    private void PerformUpdates(IV3Component component, IComponentDataAccess componentDataAccess,
      WorkViewDoctorMode mode, WVResultsLogItem parentLogItem)
    {
      // Analysis mode only reports the component; no value is chosen and nothing is written.
      if (mode != WorkViewDoctorMode.SaveChanges)
      {
        parentLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_BEHAVIOR_FOR_DATAPRESENTER_ANALYZE",
          component.ID), WVLogIconType.Information));
        return;
      }

      // Auto is only a starting value: each branch below either replaces it or returns, so Auto
      // itself is never written.
      var behaviorVal = ComponentDataPresenterBehaviors.Auto; //default

      if (component.GetPropertyValueAsLong(ComponentProperty.DataPresenterDataSourceType) == (long)DataPresenterDataSourceType.LegacyView)
      {
        behaviorVal = ComponentDataPresenterBehaviors.ParentPositionIsLast;
      }
      else if (component.GetPropertyValueAsLong(ComponentProperty.DataPresenterDataSourceType) == (long)DataPresenterDataSourceType.WorkFlowQueueSpecific)
      {
        behaviorVal = ComponentDataPresenterBehaviors.PersistParentPosition;
      }
      else
      {
        // Data source types other than LegacyView and WorkFlowQueueSpecific get an error entry
        // naming the component and its type value, and the property is left unchanged.
        parentLogItem.Children.Add(new WVResultsLogItem(Strings.GetString("STR_WV_BEHAVIOR_FOR_DATAPRESENTER_DATASOURCETYPE_NOT_SUPP",
            component.ID, component.GetPropertyValueAsLong(ComponentProperty.DataPresenterDataSourceType)), WVLogIconType.Error));
        return;
      }

      IComponentProp behaviorProp =
        component.Properties.FirstOrDefault(o => o.ComponentPropertyType == ComponentProperty.DataPresenterBehaviors);
      // No row holds the property yet, so one is built for this component and inserted under a
      // single key generated for the rmcomponentprop table.
      if (behaviorProp == null)
      {
        behaviorProp = _helperObjectFactory.CreateComponentProp(_session.DataSourceName, new rmcomponentprop());
        behaviorProp.ID = componentDataAccess.GenerateKeysForWorkViewTable(_session.DataSourceName,
          Meldanix.Data.TableDefinitionManager.GetTableDefinition<rmcomponentprop>().TableName, 1);
        behaviorProp.ComponentID = component.ID;
        behaviorProp.ComponentPropertyType = ComponentProperty.DataPresenterBehaviors;
        // The behavior is stored as the enum's integer value in text, the same form Run parses
        // with long.TryParse.
        behaviorProp.Value = Convert.ToInt64(behaviorVal).ToString();
        componentDataAccess.Insert(_session.DataSourceName, behaviorProp.GetDataObjectCopy());
      }
      else
      {
        behaviorProp.Value = Convert.ToInt64(behaviorVal).ToString();
        componentDataAccess.Update(_session.DataSourceName, behaviorProp.GetDataObjectCopy());
      }
      // The same message is logged after both the insert and the update path.
      parentLogItem.Children.Add(new WVResultsLogItem(Strings.GetString(
          "STR_WV_BEHAVIOR_FOR_DATAPRESENTER_NOT_FOUND_AND_ADDED", component.ID, behaviorVal), WVLogIconType.Information));
    }
  }
}
