/*
 * Builds a database view for an extension class by joining the base class's object instance view
 * or table with the extension class's instance table on objectid. Execute drops any existing
 * extension view first. Only when both the extension table and a base view or table exist does it
 * assemble a CREATE VIEW statement, run it as admin and grant rights on the new view. Rollback
 * drops the extension view if it exists. CreateInstanceViewQuery also runs this query directly
 * when it has no attributes for its own view.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// This query will create object instance view for extension class
  /// </summary>
  public class CreateExtendedInstanceViewQuery : AlterQuery
  {
    private string _extensionTableName;
    private string _baseViewName;
    private string _extensionViewName;
    private IAttribute[] _extensionClassAttributes;
    private bool _checkBaseViewExists;

    #region ConstructorAndProperties

    public CreateExtendedInstanceViewQuery(long baseClassID, long extensionClassId,
      IAttribute[] extensionClassAttributes, string dataSourceName, bool checkBaseViewExists = true) : base(dataSourceName)
    {
      // With base ID 10 and extension ID 20, the names are base view rmobjectinstance10, table
      // rmobjectinstance_20 and view rmobjectinstance20. Only the table name has the underscore.
      _baseViewName = string.Format("rmobjectinstance{0}", baseClassID);
      _extensionTableName = string.Format("rmobjectinstance_{0}", extensionClassId);
      _extensionViewName = string.Format("rmobjectinstance{0}", extensionClassId);
      _extensionClassAttributes = extensionClassAttributes;
      _checkBaseViewExists = checkBaseViewExists;
    }

    #endregion

    /// <summary>
    /// This method creates the view in DB  for extension class in base view and object instance table
    /// </summary>
    public override void Execute()
    {
      try
      {
        // The old extension view is always removed first, even if the conditions below later
        // prevent it from being recreated.
        if (AdminDataAccess.CheckIfViewExists(_extensionViewName))
        {
          // drop extension view if it exists
          AdminDataAccess.ExecuteSqlAsAdmin(
            string.Format("Drop View dranerel.{0}", _extensionViewName));
        }

        // If the extension table or the base object is missing, nothing is created and no error is
        // raised, so the extension view is left absent.
        if (AdminDataAccess.CheckIfTableExists(_extensionTableName))
        {
          if (AdminDataAccess.CheckIfViewExists(_baseViewName) || AdminDataAccess.CheckIfTableExists(_baseViewName))
          {
            // create extension view by extension instance table and base object instance view.
            StringBuilder str = new StringBuilder();
            str.AppendFormat(" Create view dranerel.{0} as select ", _extensionViewName);
            str.Append(
              " base.objectid, base.activestatus, base.objectinstanceid, base.revisionid, base.revisiondate, base.revisionby ");

            // After the fixed system columns, every column that the schema reports for the base
            // view is appended with a base. prefix and lowercased.
            foreach (string column in AdminDataAccess.GetColumnNamesFromSchemaTableOrViews(_baseViewName))
            {
              str.AppendFormat(",base.{0} ", column.ToLowerInvariant());
            }

            foreach (IAttribute attribute in _extensionClassAttributes)
            {
              // Only attributes whose transienttype is 0 get an inst. column. Any other value is
              // skipped, so that attribute is not part of the view.
              if (attribute.DataObject.transienttype == 0)
              {
                DataType type;
                string colName = WVUtilities.GetColumnInfo(attribute.DataObject, out type);
                str.AppendFormat(",inst.{0} ", colName);
              }
            }

            // The join puts the objectid condition in WHERE, so the view only shows objects
            // present in both the base and the extension table.
            str.AppendFormat(" From {0} base, {1} inst where base.objectid=inst.objectid", _baseViewName, _extensionTableName);

            AdminDataAccess.ExecuteSqlAsAdmin(str.ToString());
            // Rights are granted only after the CREATE statement has run without error.
            AdminDataAccess.GrantRights(_extensionViewName);
          }
        }
      }
      catch (System.Exception E)
      {
        throw new System.Exception(string.Format("Exception occured creating an Extension view {0} from Base View {1}: {2}",
          _extensionViewName, _baseViewName, E.Message));
      }
    }

    public override void Rollback()
    {
      try
      {
        if (AdminDataAccess.CheckIfViewExists(_extensionViewName))
        {
          //drop extension view if it exists
          AdminDataAccess.ExecuteSqlAsAdmin(string.Format("Drop View dranerel.{0}", _extensionViewName));
        }
      }
      catch (System.Exception E)
      {
        Common.Core.WorkView.WorkViewUtilities.LogAndIgnoreException(E);
      }
    }
  }
}
