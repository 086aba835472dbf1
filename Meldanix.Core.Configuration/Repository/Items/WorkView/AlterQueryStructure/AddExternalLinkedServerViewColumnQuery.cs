using System;
using System.Collections.Generic;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Strings = Meldanix.Localization.Strings;
using Meldanix.WorkView.Core;
using Meldanix.Common;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// This Query will create the object instance view for an external linked table
  /// Needs to handle the following cases:
  /// A new class is being added to be an extension of this class
  /// A new Foreign Key attribute is added to this class and this class is extended by another class, requiring us to create a new view (we can't "add" to a view as the attribute will be null on first query)
  /// A new normal attribute is added to this class.  The view is regenerated, including the key of the class that extends this one (if there is one)
  /// </summary>
  public class AddExternalLinkedServerViewColumnQuery : AlterViewQuery
  {
    private bool _classViewOriginallyIncludedCompositeKeyID;
    private IAttribute[] _newAttributes;
    private IAttribute[] _existingAttributes;
    private Tuple<string, string> _linkedServerInfo;
    private string _viewName;
    private rmattribute _newAttributeAddedToBaseClass;

    #region ConstructorAndProperties

    internal AddExternalLinkedServerViewColumnQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes,
      IAttribute[] newAttributes, IAttribute[] existingAttributes, Tuple<string, string> linkedServerInfo, string dataSourceName) :
      base(wvBaseClass, baseAttributes, dataSourceName)
    {
      _newAttributes = newAttributes;
      _existingAttributes = existingAttributes;
      _linkedServerInfo = linkedServerInfo;
      // The flag is recorded at construction time so Rollback can clear it if this step set it.
      _classViewOriginallyIncludedCompositeKeyID = wvBaseClass.Flags.IsFlagSet(ClassFlags.AlwaysIncludeExternalLinkedServerCompositeKeyName);

      // The last base attribute is taken as the newly added one; an empty array leaves it null.
      if (baseAttributes.Length > 0)
        _newAttributeAddedToBaseClass = baseAttributes[baseAttributes.Length - 1].DataObject;

      _viewName = "rmobjectinstance" + BaseClass.ID.ToString();
    }

    #endregion

    /// <summary>
    /// Returns the id of the first attribute on the extending class that refers back to this class,
    /// or 0 when this class is not extended or no attribute refers to it.
    /// </summary>
    internal static long GetFKAttributeIDIfExtended(string dataSourceName, IClassProperties baseClass)
    {
      long fkAttrID = 0;
      long extendedClassID = baseClass.ExternalExtensionClassID;
      if (extendedClassID != 0)
      {
        IEnumerable<rmattribute> attributes = WVClassHandler.GetAttributesForClass(dataSourceName, extendedClassID);
        foreach (rmattribute attr in attributes)
        {
          if (attr.relatedclassid == baseClass.ID)
          {
            fkAttrID = attr.attributeid;
            break;
          }
        }
      }

      return fkAttrID;
    }

    /// <summary>
    /// Executes the query to add a WV column/alias to the object instance view by dropping and recreating the view
    /// </summary>
    public override void Execute()
    {
      try
      {
        if (AdminDataAccess.CheckIfViewExists(_viewName))
        {
          //drop base view
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, BaseClass);
        }

        // The view is recreated only when there are attributes; otherwise it stays dropped.
        if (BaseAttributes.Length != 0 || _newAttributes.Length != 0)
        {
          // The foreign key of the extending class is passed so the rebuilt view still includes
          // it.
          long parentFKAttributeID = GetFKAttributeIDIfExtended(DataSourceName, BaseClass);
          //create instance view with new attribute
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.CreateExternalLinkedServerInstanceView(DataSourceName, BaseClass,
            BaseAttributes, _newAttributes, _linkedServerInfo, parentFKAttributeID);
        }
      }
      catch (System.Exception E)
      {
        // The inner message is added to the text and the exception is also kept as the inner
        // exception.
        throw new System.Exception(Strings.GetString("STR_RC_OS_CREATEATTRIBUTE_OBJECTINSTANCEVIEW_EXCEPTION1",
          BaseClass.Name, BaseClass.ID) + "\n\n" + E.Message, E);
      }
    }

    public override void Rollback()
    {
      try
      {
        if (AdminDataAccess.CheckIfViewExists(_viewName))
        {
          //drop base view
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceView(DataSourceName, BaseClass);
        }

        // re-create the view as it was
        if (BaseAttributes.Length != 0 || _existingAttributes.Length != 0)
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.CreateExternalLinkedServerInstanceView(DataSourceName, BaseClass, BaseAttributes, _existingAttributes, _linkedServerInfo,
            GetFKAttributeIDIfExtended(DataSourceName, BaseClass));
        }

        // The flag is turned off only if it was off before; the class cache is cleared so the
        // restored flag is read again.
        if (!_classViewOriginallyIncludedCompositeKeyID)
        {
          // A copy is changed and saved, so BaseClass itself is not changed in place.
          rmclass updatedclass = BaseClass.GetDataObjectCopy();
          updatedclass.flags = updatedclass.flags.SetFlag(ClassFlags.AlwaysIncludeExternalLinkedServerCompositeKeyName, false);
          AdminDataAccess.NewDataOperation().Update(updatedclass);
          IClassProvider classProvider = Common.Core.ServiceProvider.GetRequiredService<IClassProvider>();
          classProvider.ClearCache(this.DataSourceName);
        }
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
