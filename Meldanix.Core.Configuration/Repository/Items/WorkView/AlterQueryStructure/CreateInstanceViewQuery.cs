using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using System;
using Meldanix.Data;
using FenteLor;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// This Query will create the object instance view for a given template
  /// </summary>
  public class CreateInstanceViewQuery : AlterViewQuery
  {
    private IAttribute[] _instAttributes;
    private IClassProperties _wvInstClass;
    private string _viewName;

    #region ConstructorAndProperties

    internal CreateInstanceViewQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes,
      IClassProperties wvInstClass, IAttribute[] instAttributes, string dataSourceName)
      :
        base(wvBaseClass, baseAttributes, dataSourceName)
    {
      this._wvInstClass = wvInstClass;
      this._instAttributes = instAttributes;
      this._viewName = "rmobjectinstance" + this._wvInstClass.ID.ToString();
    }

    internal IClassProperties WVInstClass
    {
      get
      {
        return _wvInstClass;
      }
    }

    protected internal IAttribute[] InstAttributes
    {
      get
      {
        return _instAttributes;
      }
    }

    /// <summary>
    /// Gets the new instance attribute being added that may need an index created.  This only
    /// returns the last attribute in the array.  In some instances (like when 2 userdefined1
    /// attributes are added consecutively after each other or through some operation like
    /// CreateInstanceViewQuery.Execute) then only the second one will be returned as "InstNewAttribute" and
    /// the first added will not. This is fine as this property was designed to only get one new
    /// attribute because most invocations will only do one single attribute at a time.
    /// </summary>
    protected internal rmattribute NewInstAttribute
    {
      get
      {
        // Returns null for an empty array; callers must check for null before building an error
        // message.
        return _instAttributes.Length > 0 ? _instAttributes[_instAttributes.Length - 1].DataObject : null;
      }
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
        // The old view is dropped first so that the create does not collide with it.
        if (AdminDataAccess.CheckIfViewExists(_viewName))
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, WVInstClass);

        // With no base and no instance attributes, the extended-view path is used and it skips its
        // own base-view check.
        if (BaseAttributes.Length != 0 ||
            InstAttributes.Length != 0)
        {
          workViewTableFactory.CreateWorkViewObjectInstanceView(DataSourceName, BaseClass, BaseAttributes,
            WVInstClass, InstAttributes);
        }
        else
        {
          // only one class in the instance table hierarchy, just create plain view
          CreateExtendedInstanceViewQuery views = new CreateExtendedInstanceViewQuery(BaseClass.ID,
            _wvInstClass.ID, _instAttributes, DataSourceName, false);
          views.Execute();
        }
      }
      catch (System.Exception E)
      {
        // The message names the base class but the view of the instance class.
        throw new System.Exception(Strings.GetString("STR_RC_WV_CREATECLASS_OBJECTINSTANCEVIEW_EXCEPTION",
          BaseClass.Name, BaseClass.ID, _viewName), E);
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
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
