/*
 * Removes one attribute's column from a class's object instance table and adds it back on
 * rollback. The constructor takes the first removed attribute and resolves its column name once.
 * Execute checks that this column exists, deletes the attribute's i_ index, and then has
 * IWorkViewTableFactory drop the removed attributes' columns against the current set. Rollback
 * re-adds those columns without checking whether they already exist.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// Drops a column from a WorkView Object Instance table, using the given attributes currently 
  /// in the table to rebuild the column state.
  /// </summary>
  public class DropColumnQuery : AlterColumnQuery
  {
    private rmattribute _newAttribute;
    private string _columnName;

    #region ConstructorAndProp

    internal DropColumnQuery(WVClass wvClass, IAttribute[] currentAttributes, IAttribute[] removedAttributes, 
      string dataSourceName)
      :
        base(wvClass, currentAttributes, removedAttributes, dataSourceName)
    {
      // Only the first removed attribute drives the column check, the index name and the error
      // text. An empty removed array throws here.
      _newAttribute = NewAttributes[0].DataObject;
      DataType type;
      _columnName = WVUtilities.GetColumnInfo(_newAttribute, out type);
    }

    #endregion

    public override void Execute()
    {
      try
      {
        // If the column is already missing, Execute does nothing, including no index deletion.
        if (AdminDataAccess.CheckIfTableColumnExists(TableName, _columnName))
        {
          //check to see if we have an index we need to drop first
          AdminDataAccess.DeleteIndexIfExisted(string.Format("dranerel.{0}", TableName), 
            string.Format("i_{0}", _newAttribute.attributeid));
          // The index delete comes before the column drop. For attribute 57 it targets the index
          // i_57 on the schema-qualified table.
          IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
          workViewTableFactory.DropWorkViewObjectInstanceTableColumns(DataSourceName, WVClass, CurrentAttributes, NewAttributes); 
        }
      }
      catch (System.Exception E)
      {
        DataType type;
        // The column name is resolved again for the localized message, together with the attribute
        // name, the attribute ID and the table name.
        string colName = WVUtilities.GetColumnInfo(_newAttribute, out type);
        throw new System.Exception(Strings.GetString("STR_RC_WV_DELETEATTRIBUTE_OBJECTINSTANCETABLE_EXCEPTION",
          _newAttribute.attributename, _newAttribute.attributeid, colName, this.TableName), E);
      }
    }

    public override void Rollback()
    {
      try
      {
        IWorkViewTableFactory workViewTableFactory = Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>();
        // Rollback passes the same current and removed sets to the add call. Any failure is logged
        // and not thrown.
        workViewTableFactory.AddWorkViewObjectInstanceTableColumns(DataSourceName, WVClass, CurrentAttributes, NewAttributes);
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
