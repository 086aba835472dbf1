using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Core.UserCommands;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using IQuery = Meldanix.Data.StaticQuery.IQuery;
using Session = Meldanix.Core.Session;
using UserCommandDisplayInfo = Meldanix.Core.UserCommands.UserCommandDisplayInfo;
using Select = Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access for user command information
    /// </summary>
    // Many of these methods take advantage of the fact that executing a static query against a
    // data access that has no rows will just return an empty list instead of throwing an exception
    public class UserCommandDataAccess : DataAccessBase, IUserCommandDataAccess
    {
        private Session _session;

        /// <summary>
        /// Keeps the session so later queries can scope rows to the current user and their groups;
        /// the base class gets only the data source name.
        /// </summary>
        public UserCommandDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        public void SaveUserCommandDisplayInfo(UserCommandDisplayInfo userCommandDisplayInfo)
        {
            // Delete the Display Info record for this command and add a new one
            WhereClause w = new WhereClause();
            w.Add(usercmddisplayinfo.Columns.USERCMDNUM, userCommandDisplayInfo.ID);

            DataOperation dataOp = NewDataOperation();

            // Delete runs before insert so the command keeps a single display record; reversing
            // the order would remove the row just inserted.
            dataOp.Delete<usercmddisplayinfo>(w);
            dataOp.Insert<UserCommandDisplayInfo>(userCommandDisplayInfo);
        }

        public void SaveUserCommandSecurity(
            UserCommandDisplayInfo userCommandDisplayInfo,
            UserCommandSecurityList userCommandSecurity
            )
        {
            // Delete any existing security for this user command and add the new one
            WhereClause w = new WhereClause();
            w.Add(usergxusercmd.Columns.USERCMDNUM, userCommandDisplayInfo.ID);

            DataOperation dataOp = NewDataOperation();

            // Replaces the whole security set, so any group left out of the list loses access to
            // the command.
            dataOp.Delete<usergxusercmd>(w);
            dataOp.Insert<UserCommandSecurity>(userCommandSecurity);
        }

        public void SaveUserCommandUserOptions(
            UserCommandType commandType,
            UserCommandContextType contextType,
            long contextId,
            UserCommandUserOptionsList options
            )
        {
            // First, delete the user options that already exist
            WhereClause w = new WhereClause();
            // Only this user's options for this command type and context are cleared; other users'
            // options and other contexts are left as they are.
            w.Add(usercmduseroptions.Columns.USERNUM, _session.User.ID);
            w.Add(usercmduseroptions.Columns.USERCMDTYPE, (long) commandType);
            w.Add(usercmduseroptions.Columns.CONTEXTID, contextId);
            w.Add(usercmduseroptions.Columns.CONTEXTTYPE, (long) contextType);

            DataOperation dataOp = NewDataOperation();

            dataOp.Delete<usercmduseroptions>(w);

            // Now, insert the entire list of options
            dataOp.Insert<UserCommandUserOptions>(options);
        }

        private DynamicQuery getUserCommandQuery()
        {
            DynamicQuery dq = new DynamicQuery();

            var unityScriptSelect = Meldanix.Data.DynamicQuery.Select.Columns(
                usercmdxunityscript.Columns.All,
                usercmddisplayinfo.Columns.All,
                usercmduseroptions.Columns.All,
                unityhandlercat.Columns.All
            ).From<usercmdxunityscript>().End;

            var usercmddisplayinfoJoin = InnerJoin
                .With<usercmddisplayinfo>().On
                .Column(usercmdxunityscript.Columns.USERCMDNUM)
                .Equals
                .Column(usercmddisplayinfo.Columns.USERCMDNUM).End;

            // Left outer join so commands with no user options still come back; an inner join here
            // would hide commands the user has never configured.
            var useroptionsJoin = LeftOuterJoin
                .With<usercmduseroptions>().On
                .Column(usercmduseroptions.Columns.USERCMDNUM)
                .Equals
                .Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .And.Column(usercmduseroptions.Columns.USERCMDTYPE).Equals.Value
                .And.Column(usercmduseroptions.Columns.USERNUM).Equals.Value.End;

            var unityscriptedoperJoin = InnerJoin
                .With<unityscriptedoper>().On
                .Column(unityscriptedoper.Columns.UNITYOPERNUM)
                .Equals
                .Column(usercmdxunityscript.Columns.UNITYOPERNUM).End;

            var unityhandlercatJoin = InnerJoin
                .With<unityhandlercat>().On
                .Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                .Equals
                .Column(unityscriptedoper.Columns.UNITYHANDCATNUM).End;

            // Sorting by SEQNUM returns the user's options in their saved order; rows with no
            // options have a null SEQNUM.
            var userOptionOrder = Order
                .AscendingBy
                .Column(usercmduseroptions.Columns.SEQNUM).End;

            dq.Add(unityScriptSelect);
            dq.Add(usercmddisplayinfoJoin);
            dq.Add(unityscriptedoperJoin);
            dq.Add(unityhandlercatJoin);
            // Join order is only the order of addition; the parameter order follows the
            // placeholders in the compiled query, so moving joins or where clauses can shift which
            // argument fills which slot.
            dq.Add(useroptionsJoin);
            dq.Add(userOptionOrder);

            return dq;
        }

        public IEnumerable<AggregateDataObject> GetUnityScriptCommandsByType(string[] unityEventTypes)
        {
            // Every query built here repeats the first two arguments, 1L and the user ID, to fill
            // the placeholders in the user-options join.
            DynamicQuery dq = getUserCommandQuery();

            // Only get command records that are associated with a unity script oper (not a DLL record)
            // Only get the commands that are valid for the given event types
            if (_session.User.IsManagerOrAdministrator)
            {
                // If the user is an admin, we just need commands for the correct event type
                var whereClause = Where.Column(usercmdxunityscript.Columns.UNITYOPERNUM).NotEquals.ConstantValue(0).End;

                var inClauseWhere = Where.Column(unityhandlercat.Columns.INTERFACENAME).In.Values.End;

                dq.Add(whereClause);
                dq.Add(inClauseWhere);

                // Managers and administrators skip the group join and see every matching command
                // regardless of group security.
                return dq.Compile().ExecuteList(
                                        NewDataOperation(),
                                        1L,
                                        _session.User.ID,
                                        new InClauseList(unityEventTypes));
            }

            // Non-admins only see commands granted to at least one of their groups; a command
            // granted to several of those groups can come back once per group.
            var join = InnerJoin
                .With<usergxusercmd>().On
                .Column(usergxusercmd.Columns.USERCMDNUM)
                .Equals
                .Column(usercmddisplayinfo.Columns.USERCMDNUM).End;

            // Only get command that are associated with a unity script operation
            var noDLLWhere = Where.Column(usercmdxunityscript.Columns.UNITYOPERNUM).NotEquals.ConstantValue(0).End;

            // Join is to UserGroups
            var groupIdWhere = Where.Column(usergxusercmd.Columns.USERGROUPNUM).In.Values.End;

            var utransWhere = Where.Column(unityhandlercat.Columns.INTERFACENAME).In.Values.End;

            dq.Add(join);
            dq.Add(noDLLWhere);
            dq.Add(groupIdWhere);
            dq.Add(utransWhere);

            IQuery q = dq.Compile();

            var userGroupList = _session.User.GetUserGroups();

            // Argument order must match the placeholders: type, user, group IDs, then event type
            // names. An empty group list or event type array relies on the query layer's handling
            // of an empty IN list.
            return q.ExecuteList(
                NewDataOperation(),
                1L,
                _session.User.ID,
                new InClauseList(userGroupList.Select(u => u.ID)),
                new InClauseList(unityEventTypes));
        }

        public IEnumerable<AggregateDataObject> GetClientScriptCommands()
        {
            DynamicQuery dq = getUserCommandQuery();

            // Only get command records that are associated with a unity script oper (not a DLL record)
            // Only get the commands that are for the given interface types
            if (_session.User.IsManagerOrAdministrator)
            {
                // If the user is an admin, we just need commands for the correct event type
                dq.Add(Where.Column(usercmdxunityscript.Columns.UNITYOPERNUM).NotEquals.ConstantValue(0).End);
                // The interface names are built into the query as constants, so only the
                // user-options placeholders take arguments here.
                dq.Add(
                    Where.Column(unityhandlercat.Columns.INTERFACENAME).In.ConstantValues(
                        new InClauseList(new string[] {"Meldanix.Unity.IClientScript", "Meldanix.Unity.IGlobalClientScript"})).End);

                return dq.Compile().ExecuteList(
                    NewDataOperation(),
                    1L,
                    _session.User.ID);
            }
            else
            {
                var join = InnerJoin
                    .With<usergxusercmd>().On
                    .Column(usergxusercmd.Columns.USERCMDNUM)
                    .Equals
                    .Column(usercmddisplayinfo.Columns.USERCMDNUM).End;

                var unityScriptWhere = Where.Column(usercmdxunityscript.Columns.UNITYOPERNUM).NotEquals.ConstantValue(0).End;

                // Only get commands related to groups that the user is in
                var groupWhere = Where.Column(usergxusercmd.Columns.USERGROUPNUM).In.Values.End;

                // Only get commands that are for client scripts or global client scripts
                var typeWhere = Where.Column(unityhandlercat.Columns.INTERFACENAME).In.ConstantValues(
                    new InClauseList(new string[] {"Meldanix.Unity.IClientScript", "Meldanix.Unity.IGlobalClientScript"})).End;

                dq.Add(join);
                dq.Add(unityScriptWhere);
                dq.Add(groupWhere);
                dq.Add(typeWhere);

                IQuery q = dq.Compile();

                var userGroupList = _session.User.GetUserGroups();

                return q.ExecuteList(
                    NewDataOperation(),
                    1L,
                    _session.User.ID,
                    new InClauseList(userGroupList.Select(u => u.ID)));
            }
        }

        /// <summary>
        /// Applies no group filter, whatever the session user's role.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetAllClientScriptCommands()
        {
            DynamicQuery dq = getUserCommandQuery();

            // Only get command records that are associated with a unity script oper (not a DLL record)
            // Only get the commands that are for client scripts or global client scripts

            // We need commands for the correct event type and unity trans ID. This is always ran
            // as the admin user
            dq.Add(Where.Column(usercmdxunityscript.Columns.UNITYOPERNUM).NotEquals.ConstantValue(0).End);
            dq.Add(
                Where.Column(unityhandlercat.Columns.INTERFACENAME).In.ConstantValues(
                    new InClauseList(new string[] {"Meldanix.Unity.IClientScript", "Meldanix.Unity.IGlobalClientScript"}))
                    .End);

            return dq.Compile().ExecuteList(
                NewDataOperation(),
                1L,
                _session.User.ID);
        }

        public DataObjectList<usercmduseroptions> GetSystemTaskCommands(
            IEnumerable<long> sysTaskIDs,
            UserCommandContextType contextType,
            IEnumerable<long> contextIDs
            )
        {
            // Returns only rows of type DefaultSystemTask for the current user, ordered by SEQNUM;
            // the sysTaskIDs are matched against USERCMDNUM.
            return Select.From<usercmduseroptions>()
                .Where.Column(usercmduseroptions.Columns.USERNUM).Equals.Value
                .And.Column(usercmduseroptions.Columns.USERCMDTYPE).Equals.Value
                .And.Column(usercmduseroptions.Columns.CONTEXTTYPE).Equals.Value
                .And.Column(usercmduseroptions.Columns.USERCMDNUM).In.Values
                .And.Column(usercmduseroptions.Columns.CONTEXTID).In.Values
                .OrderAscendingBy.Column(usercmduseroptions.Columns.SEQNUM).EndQuery
                .ExecuteList<usercmduseroptions>(NewDataOperation(),
                    _session.User.ID,
                    (long) UserCommandType.DefaultSystemTask,
                    (long) contextType,
                    new InClauseList(sysTaskIDs),
                    new InClauseList(contextIDs));
        }
    }
}
