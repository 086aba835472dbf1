/*
 * A list of saved user columns that passes each column's field number, keyword flag and width, in
 * list order, to InitializeColumnWidth on a DisplayColumnCollection.
 */
#region Using Directives

using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.Legacy;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    public class UserColumnList : DataObjectList<UserColumn>
    {
        #region Methods (1)

        public void InitializeDisplayColumns(DisplayColumnCollection displayColumns)
        {
            // The using block disposes the enumerator even if InitializeColumnWidth throws.
            using (var userColumn = GetEnumerator())
            {
                while (userColumn.MoveNext())
                {
                    displayColumns.InitializeColumnWidth(userColumn.Current.FieldNum,
                        userColumn.Current.IsKeyword,
                        userColumn.Current.Width);
                }
            }
        }

        #endregion Methods
    } // END CLASS DEFINITION UserColumnList
}
