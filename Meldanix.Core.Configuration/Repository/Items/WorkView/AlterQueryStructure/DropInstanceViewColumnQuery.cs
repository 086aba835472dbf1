/*
 * Drops an instance class's object instance view, and on rollback recreates it from the base and
 * instance attributes held by CreateInstanceViewQuery. Execute only drops the view and never
 * rebuilds it. Both methods first check the view named from the instance class ID, so each does
 * nothing when the view is already in the state it aims for.
 */
using System;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  public class DropInstanceViewColumnQuery : CreateInstanceViewQuery
  {
    private string _viewName;

    #region ConstructorAndProperties

    internal DropInstanceViewColumnQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes,
      IClassProperties wvInstClass, IAttribute[] instAttributes, string dataSourceName) :
        base(wvBaseClass, baseAttributes, wvInstClass, instAttributes, dataSourceName)
    {
      // This is the same formula the base class uses for its own view name, so instance class 42
      // gives rmobjectinstance42.
      _viewName = "rmobjectinstance" + wvInstClass.ID.ToString();
    }

    #endregion

    /// <summary>
    /// Drops the Instance View for a WorkView Instance Table column.
    /// </summary>
    public override void Execute()
    {
      try
      {
        if (AdminDataAccess.CheckIfViewExists(_viewName))
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, WVInstClass);
        }
      }
      catch (System.Exception E)
      {
        // NewInstAttribute is the last entry of InstAttributes, so the message names only that
        // attribute. With no instance attributes, the original exception is rethrown.
        if (NewInstAttribute != null)
        {
          DataType type;
          string colName = WVUtilities.GetColumnInfo(NewInstAttribute, out type);
          throw new System.Exception(Strings.GetString("STR_RC_WV_DELETEATTRIBUTE_OBJECTINSTANCEVIEW_EXCEPTION",
            NewInstAttribute.attributename, NewInstAttribute.attributeid, colName, this._viewName), E);
        }
        else
        {
          throw E;
        }
      }
    }

    public override void Rollback()
    {
      try
      {
        if (!AdminDataAccess.CheckIfViewExists(_viewName))
        {
          // With both attribute arrays empty, no view is recreated.
          // CreateInstanceViewQuery.Execute instead falls back to a plain extension view in that
          // case.
          if (BaseAttributes.Length != 0 || InstAttributes.Length != 0)
          {
            IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
            workViewTableFactory.CreateWorkViewObjectInstanceView(DataSourceName, BaseClass, BaseAttributes,
              WVInstClass, InstAttributes);
          }
        }
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
