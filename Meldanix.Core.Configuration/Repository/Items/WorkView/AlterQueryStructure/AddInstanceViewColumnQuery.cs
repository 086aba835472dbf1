/*
 * Rebuilds an instance class's object instance view so that it includes newly added attribute
 * columns, and restores the earlier column set on rollback. Execute drops the view if it exists,
 * then recreates it through IWorkViewTableFactory from the base and instance attributes held by
 * CreateInstanceViewQuery. Rollback drops the view the same way but recreates it from the existing
 * attributes captured in the constructor. The caller must therefore pass both the new and the
 * previous attribute sets.
 */
using System;
using System.Text;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// Recreates the object instance view so that it includes newly added columns.
  /// </summary>
  public class AddInstanceViewColumnQuery : CreateInstanceViewQuery
  {
    private string _viewName;
    private IAttribute[] _existingAttributes;

    #region ConstructorAndProperties

    internal AddInstanceViewColumnQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes,
      IClassProperties wvInstClass, IAttribute[] instAttributes, IAttribute[] existingAttr, string dataSourceName) :
        base(wvBaseClass, baseAttributes, wvInstClass, instAttributes, dataSourceName)
    {
      // The name is built from the instance class ID, so ID 42 gives rmobjectinstance42. It is
      // used only to check whether the view exists, while the drop itself goes through the factory
      // with the class.
      _viewName = "rmobjectinstance" + wvInstClass.ID.ToString();
      _existingAttributes = existingAttr;
    }

    #endregion

    /// <summary>
    /// Creates the Instance View for a WorkView Instance Table.
    /// </summary>
    public override void Execute()
    {
      try
      {
        IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
        if (AdminDataAccess.CheckIfViewExists(_viewName))
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, WVInstClass);

        // When both attribute arrays are empty, the view stays dropped. Unlike
        // CreateInstanceViewQuery.Execute, this query builds no plain extension view as a
        // fallback.
        if (BaseAttributes.Length != 0 || InstAttributes.Length != 0)
        {
          workViewTableFactory.CreateWorkViewObjectInstanceView(DataSourceName, BaseClass, BaseAttributes, WVInstClass, InstAttributes);
        }
      }
      catch (System.Exception E)
      {
        // The localized message names the last instance attribute and its column name. With no
        // instance attributes, the original exception is rethrown instead.
        if (NewInstAttribute != null)
        {
          DataType type;
          string colName = WVUtilities.GetColumnInfo(NewInstAttribute, out type);
          throw new System.Exception(Strings.GetString("STR_RC_WV_CREATEATTRIBUTE_OBJECTINSTANCEVIEW_EXCEPTION",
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
        if (AdminDataAccess.CheckIfViewExists(_viewName))
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, WVInstClass);
        }

        // re-create the view as it was
        if (BaseAttributes.Length != 0 || _existingAttributes.Length != 0)
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.CreateWorkViewObjectInstanceView(DataSourceName, BaseClass,
            BaseAttributes, WVInstClass, _existingAttributes);
        }
      }
      catch (System.Exception E)
      {
        // Errors here are passed to LogAndIgnoreException and are not rethrown, so Rollback does
        // not raise them to its caller.
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
