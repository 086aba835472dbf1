/*
 * Maps a medpopusercolumns row holding one user's column setting: field number, keyword flag, UI
 * context and width. Static calls read and save a user's columns for a UI context, each using the
 * session's data source and its current user ID.
 */
#region Using Directives

using System;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;
using FenteLor;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    public class UserColumn : DataObjectContainer<medpopusercolumns>
    {
        #region Properties (5)

        public long FieldNum
        {
            get
            {
                return dataObject.fieldnum;
            }
            set
            {
                dataObject.fieldnum = value;
            }
        }

        public Boolean IsKeyword
        {
            get
            {
                // The stored long reads as false only for zero, so any other value, such as 2,
                // reads as true; writes store 1 or 0.
                return Convert.ToBoolean(dataObject.iskeyword);
            }
            set
            {
                dataObject.iskeyword = Convert.ToInt64(value);
            }
        }

        public UIContextType UIContext
        {
            get
            {
                // The stored number is cast straight to UIContextType, so a value with no matching
                // enum member still comes back, unnamed.
                return (UIContextType)dataObject.uicontext;
            }
            set
            {
                dataObject.uicontext = (long)value;
            }
        }

        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        public long Width
        {
            get
            {
                return dataObject.columnwidth;
            }
            set
            {
                dataObject.columnwidth = value;
            }
        }
        #endregion Properties

        #region Methods (2)

        public static UserColumnList GetUserColumns(Session session, UIContextType type)
        {
            return new UserColumnDataAccess(session.DataSourceName).GetUserColumns(type, session.User.ID);
        }

        public static void UpdateUserColumns(Session session, DisplayColumnCollection displayColumns, UIContextType type)
        {
            new UserColumnDataAccess(session.DataSourceName).UpdateUserColumns(displayColumns, type, session.User.ID);
        }

        #endregion Methods
    } // END CLASS DEFINITION UserColumn
}
