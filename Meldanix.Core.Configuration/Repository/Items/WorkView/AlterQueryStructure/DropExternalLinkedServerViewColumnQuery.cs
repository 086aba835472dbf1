/*
 * Drops the object instance view of a class backed by an external linked server, and rebuilds it
 * on rollback. Execute drops the view, named after the base class ID, when it exists. Rollback
 * recreates it only when it is missing and base attributes are present. It passes the linked
 * server info and the foreign key attribute ID found by
 * AddExternalLinkedServerViewColumnQuery.GetFKAttributeIDIfExtended.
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
  public class DropExternalLinkedServerViewColumnQuery : AlterViewQuery
  {
    private string _viewName;
    private Tuple<string, string> _linkedServerInfo;
    private rmattribute _newAttributeAddedToBaseClass;

    #region ConstructorAndProperties

    internal DropExternalLinkedServerViewColumnQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes, Tuple<string, string> linkedServerInfo, 
      string dataSourceName) : base(wvBaseClass, baseAttributes, dataSourceName)
    {
      _viewName = "rmobjectinstance" + BaseClass.ID.ToString();
      _linkedServerInfo = linkedServerInfo;

      // The last base attribute is kept only to name the attribute and column in the error
      // message. With no base attributes the field stays null, and Execute rethrows the original
      // exception.
      if (baseAttributes.Length > 0)
        _newAttributeAddedToBaseClass = baseAttributes[baseAttributes.Length - 1].DataObject;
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
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, BaseClass);
        }
      }
      catch (System.Exception E)
      {
        if (_newAttributeAddedToBaseClass != null)
        {
          DataType type;
          string colName = WVUtilities.GetColumnInfo(_newAttributeAddedToBaseClass, out type);
          throw new System.Exception(Strings.GetString("STR_RC_WV_DELETEATTRIBUTE_OBJECTINSTANCEVIEW_EXCEPTION",
            _newAttributeAddedToBaseClass.attributename, _newAttributeAddedToBaseClass.attributeid, colName, this._viewName), E);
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
        // If the view still exists, nothing is rebuilt, so a rollback after a failed drop leaves
        // the view as it is.
        if (!AdminDataAccess.CheckIfViewExists(_viewName) && BaseAttributes.Length != 0)
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          // Null is passed for the new attributes, so the view is rebuilt from the base attributes
          // alone. GetFKAttributeIDIfExtended returns 0 when no class extends this one, or when
          // none of the extending class's attributes relates back to it.
          workViewTableFactory.CreateExternalLinkedServerInstanceView(DataSourceName, BaseClass,
             base.BaseAttributes, null, _linkedServerInfo, AddExternalLinkedServerViewColumnQuery.GetFKAttributeIDIfExtended(DataSourceName, BaseClass));
        }
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
