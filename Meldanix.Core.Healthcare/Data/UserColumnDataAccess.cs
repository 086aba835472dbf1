/*
 * Reads and replaces a user's saved display columns for one UI context in the medpopusercolumns
 * table. Both static queries take the UI context and the user number, in that order, as their
 * values.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	public class UserColumnDataAccess : DataAccessBase
	{
		public UserColumnDataAccess(string dataSourceName)
			: base(dataSourceName)
		{
		}

		public UserColumnList GetUserColumns(UIContextType type, long userID)
		{
			return _getUserColumnsForUIContextQuery.ExecuteListAs<UserColumnList>(this.NewDataOperation(), type, userID);
		}

		public void UpdateUserColumns(DisplayColumnCollection displayColumns, UIContextType type, long userID)
		{
			// Keeps one connection open across the delete and all of the inserts that follow.
			using (ObtainSustainedConnection())
			{
                // Replaces rather than merges: this user's existing rows for the context are
                // deleted first, so an empty collection leaves no saved columns.
                _deleteUserColumsnForUIContextQuery.Execute(NewDataOperation(), type, userID);
				foreach (DisplayColumn displayColumn in displayColumns)
				{
					// Each display column becomes one row with its field number, keyword flag and
					// width.
					UserColumn userColumn = new UserColumn();
					userColumn.UserID = userID;
					userColumn.UIContext = type;
					userColumn.FieldNum = displayColumn.FieldNum;
					userColumn.IsKeyword = displayColumn.IsKeyword;
					userColumn.Width = displayColumn.Width;

					Insert(userColumn);
				}
			}
		}

		static IQuery _getUserColumnsForUIContextQuery = Select.From<medpopusercolumns>()
													.Where.Column(medpopusercolumns.Columns.UICONTEXT).Equals.Value
													.And.Column(medpopusercolumns.Columns.USERNUM).Equals.Value
													.EndQuery;

		static IModifierQuery<medpopusercolumns> _deleteUserColumsnForUIContextQuery = Meldanix.Data.Delete<medpopusercolumns>
												.Where.Column(medpopusercolumns.Columns.UICONTEXT).Equals.Value.And
													.Column(medpopusercolumns.Columns.USERNUM).Equals.Value
												.EndQuery;
	}
}
