/*
 * Drops the index for a single attribute on a class's object instance table, and re-adds it on
 * rollback. The attribute is passed to AlterColumnQuery as the only new attribute with an empty
 * current set, so NewAttributes[0] is the attribute to work on. Its index name, i_ followed by the
 * attribute ID, is checked before each factory call.
 */
using System;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// Drops an index from an WorkView Item Instance table
  /// </summary>
  public class DropColumnIndex : AlterColumnQuery
  {
    internal DropColumnIndex(WVClass wvClass, IAttribute indexAttribute, string dataSourceName)
      : base(wvClass, new IAttribute[] { }, new IAttribute[] { indexAttribute }, dataSourceName)
    {
    }

    public override void Execute()
    {
      try
      {
        // For attribute ID 57 the index checked is i_57. If that index is absent, nothing is
        // dropped and no error is raised.
        if (AdminDataAccess.CheckIfIndexExists(
              this.TableName, string.Format("i_{0}", NewAttributes[0].DataObject.attributeid)))
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceTableIndexes(DataSourceName, WVClass, NewAttributes);
        }
      }
      catch (System.Exception E)
      {
        throw new System.Exception(string.Format("Cannot Drop Index for the attribute {0} for class {1} , Detailed Exception:{2}",
          NewAttributes[0].DataObject.attributename, WVClass.Name, E.Message));
      }
    }

    public override void Rollback()
    {
      try
      {
        // Rollback re-adds the index only when it is missing, so it does nothing if the drop never
        // happened.
        if (!AdminDataAccess.CheckIfIndexExists(this.TableName, string.Format("i_{0}", NewAttributes[0].DataObject.attributeid)))
        {
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.AddWorkViewObjectInstanceTableIndexes(DataSourceName, WVClass, NewAttributes);
        }
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
