using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.UserCommands;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Data access for user commands.
    /// </summary>
    internal class UserCommandDataAccess
    {
        /// <summary>
        /// The connection target is fixed when the instance is built; every query and transaction
        /// below runs against this one context.
        /// </summary>
        private readonly DatabaseContext _databaseContext;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCommandDataAccess"/> class using a DatabaseContext.
        /// </summary>
        /// <param name="dbContext">DatabaseContext to execute queries against.</param>
        public UserCommandDataAccess(DatabaseContext dbContext)
        {
            _databaseContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserCommandDataAccess"/> class using a Session.
        /// </summary>
        /// <param name="session">Session to use to create a DatabaseContext.</param>
        public UserCommandDataAccess(Session session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // Only the session's data source name is carried over, so queries here run on a
            // context of their own rather than on the session's.
            _databaseContext = new DatabaseContext(session.DataSourceName);
        }

        /// <summary>
        /// Gets user command display info.
        /// </summary>
        /// <param name="userCommandID">The user command ID to look up.</param>
        /// <returns>User command display info wrapped in UserCommandDisplayInfo.</returns>
        public UserCommandDisplayInfo GetUserCommandInfoForUpdate(long userCommandID)
        {
            // The single placeholder value is bound positionally to the USERCMDNUM column by the
            // object array passed to Execute.
            var select = Select.From<usercmddisplayinfo>().Where.Column(usercmddisplayinfo.Columns.USERCMDNUM).Equals.Value.EndQuery;
            usercmddisplayinfo dataObject = _databaseContext.Execute(select, new object[] { userCommandID })?.FirstOrDefault()?.GetDataObject<usercmddisplayinfo>();

            // An unknown command ID, or a query that yields no rows, gives null rather than an
            // exception.
            if (dataObject == null)
            {
                return null;
            }

            return new UserCommandDisplayInfo
            {
                ID = dataObject.usercmdnum,
                DisplayName = dataObject.usercmdname,
                LargeIconID = dataObject.largeiconnum,
                SmallIconID = dataObject.smalliconnum,
                HelpText = dataObject.helptext
            };
        }

        /// <summary>
        /// Gets user command security info.
        /// </summary>
        /// <param name="userCommandID">The user command ID to look up.</param>
        /// <returns>User command security info wrapped in UserCommandSecurity.</returns>
        public IList<UserCommandSecurity> GetUserCommandSecurityListForUpdate(long userCommandID)
        {
            // Every group row linked to the command is returned; an empty list means no group has
            // access, never null.
            var select = Select.From<usergxusercmd>().Where.Column(usergxusercmd.Columns.USERCMDNUM).Equals.Value.EndQuery;

            var securityGroups = _databaseContext.Execute(select, new object[] { userCommandID });

            var securityGroupList = new List<UserCommandSecurity>();

            foreach (var resultObj in securityGroups)
            {
                // Rows that fail to yield a data object are skipped instead of stopping the whole
                // list.
                var cmdDisplayObj = resultObj?.GetDataObject<usergxusercmd>();
                if (cmdDisplayObj != null)
                {
                    var securityGprp = new UserCommandSecurity
                    {
                        UserGroupID = cmdDisplayObj.usergroupnum,
                        TaskID = cmdDisplayObj.usercmdnum
                    };

                    securityGroupList.Add(securityGprp);
                }
            }

            return securityGroupList;
        }

        /// <summary>
        /// Saves a user command -> Unity script XREF.
        /// </summary>
        /// <param name="project">Project to be linked with a user command.</param>
        /// <param name="userCommandDisplayInfo">UserCommand to be linked with a Unity Project.</param>
        public void SaveUserCommandXUnityScript(Project project, UserCommandDisplayInfo userCommandDisplayInfo)
        {
            // Remove any current link between the projectID:UserCommand
            var deleteQuery = Delete<usercmdxunityscript>.Where.Column(usercmdxunityscript.Columns.USERCMDNUM).Equals.Value.EndQuery;
            // The delete runs before, and outside, the insert's transaction, so a failed insert
            // leaves the command with no link at all. Keying on the command alone keeps at most
            // one project per command.
            _databaseContext.Execute(deleteQuery, new object[] { userCommandDisplayInfo.ID });

            var linkRecord = new usercmdxunityscript()
            {
                usercmdnum = userCommandDisplayInfo.ID,
                unityprojectnum = project.ID
            };

            using (var trans = _databaseContext.BeginTransaction())
            {
                // Reads the ID and project fields without null checks, so both arguments must be
                // non-null.
                _databaseContext.Insert(linkRecord, false);
                trans.Commit();
            }
        }
        
        /// <summary>
        /// Gets a user command -> Unity script xref for a project.
        /// </summary>
        /// <param name="project">The project that will be queried in the xref.</param>
        /// <returns>A usercmdxunityscript object if a user command and unity script is xrefed, otherwise returns null.</returns>
        public usercmdxunityscript GetUserCommandXUnityScript(Project project)
        {
            var selectQuery = Select.From<usercmdxunityscript>().Where.Column(usercmdxunityscript.Columns.UNITYPROJECTNUM).Equals.Value.EndQuery;
            // Only the first matching row is used; if several commands point at one project, the
            // one returned depends on the database's row order.
            var dataObject = _databaseContext.Execute(selectQuery, new object[] { project.ID })?.FirstOrDefault();

            if (dataObject == null)
            {
                return null;
            }

            return dataObject.GetDataObject<usercmdxunityscript>();
        }

        /// <summary>
        /// Saves changes to the given scriptedoperxref object (used by the 'EditOperation' API).
        /// </summary>
        /// <param name="scriptedOperXRef">DataObject representing the reference between the scripted operation and unity project/script.</param>
        /// <returns>Number of rows affected (1 -> success).</returns>
        public long SaveUserCommandXScriptedOperation(usercmdxunityscript scriptedOperXRef)
        {
            // scriptedOperXRef are just matching IDs to find the least costly way to choose a data object.
            // Check if it's dirty. That tells us if we have any updates for the reference.
            if (!scriptedOperXRef.IsDirty)
            {
                // Zero means nothing was written, which callers cannot tell apart from an update
                // that matched no row.
                return 0;
            }

            // The auto built DataAccess methods only support saving ALL fields, 
            // in this case, we only want to save a certain value
            IModifierQuery updateQuery = Update<usercmdxunityscript>.Set.DataObject(scriptedOperXRef)
                .Where.Column(usercmdxunityscript.Columns.USERCMDNUM).Equals.Value
                .And.Column(usercmdxunityscript.Columns.UNITYPROJECTNUM).Equals.Value
                .EndQuery;

            // Both key columns come from the object itself, so a changed key finds no row and
            // returns 0.
            return _databaseContext.Execute(updateQuery, new object[] { scriptedOperXRef.usercmdnum, scriptedOperXRef.unityprojectnum });
        }
    }
}
