/*
 * Reads and writes user-command data: deletes and inserts for display info, user-group links and
 * per-user options, plus lookups that gather commands backed by Unity scripts. Every query is
 * built once into a field and run through the shared DatabaseContext. The method arguments fill
 * the query's Value and Values slots in the order those slots appear. The script-command lookups
 * come in two forms, one for managers and administrators and one limited by user group. The
 * client-script variants reuse those same two queries with a fixed list of two interface names.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Infrastructure
{
    public class UserCommandContext : IUserCommandContext
    {
        private DatabaseContext _context;

        internal UserCommandContext(DatabaseContext context) {
            _context = context;
            }
        public static IUserCommandContext Create(string dataSourceName) {
            return Create(new DatabaseContext(dataSourceName));
        }
        public static IUserCommandContext Create(DatabaseContext context) {
            return new UserCommandContext(context);
        }

        /// <summary>
        /// The client-script methods pass these names to the INTERFACENAME In filter, so those
        /// calls match only handler categories with one of these two names.
        /// </summary>
        private static string[] _interFaceName = new[] {"Meldanix.Unity.IClientScript", "Meldanix.Unity.IGlobalClientScript"};

        /// <summary>
        /// Removes every display-info row for one command number.
        /// </summary>
        private static IModifierQuery _deleteUserCmdDisplayInfoByIdQuery =
            Delete<usercmddisplayinfo>
                .Where
                .Column(usercmddisplayinfo.Columns.USERCMDNUM)
                    .Equals
                    .Value
                .EndQuery;

        /// <summary>
        /// Returns the long result of Execute unchanged.
        /// </summary>
        public long DeleteUserCmdDisplayInfoById(long userCmdNum) {
            return _context.Execute(_deleteUserCmdDisplayInfoByIdQuery,
                userCmdNum);
            }

        /// <summary>
        /// Nothing is deleted here, so pairing this with DeleteUserCmdDisplayInfoById is left to
        /// the caller.
        /// </summary>
        public bool InsertUserCmdDisplayInfo(usercmddisplayinfo ucdi) {
            return _context.Insert(ucdi);
            }

        /// <summary>
        /// Removes all group links for one command, whatever the group.
        /// </summary>
        private static IModifierQuery _deleteUserGxUserCmdByIdQuery =
            Delete<usergxusercmd>
                .Where
                .Column(usergxusercmd.Columns.USERCMDNUM)
                    .Equals
                    .Value
                .EndQuery;

        public long DeleteUserGxUserCmdById(long userCmdNum) {
            return _context.Execute(_deleteUserGxUserCmdByIdQuery,
                userCmdNum);
            }


        public bool InsertUserGxUserCmd(usergxusercmd uguc) {
            return _context.Insert(uguc);
            }

        /// <summary>
        /// All four values must match, so only one user's options for one command type and context
        /// are removed; other users' and other contexts' options stay.
        /// </summary>
        private static IModifierQuery _deleteUserCmdUserOptionsByIdQuery =
            Delete<usercmduseroptions>
                .Where
                .Column(usercmduseroptions.Columns.USERNUM)
                    .Equals
                    .Value
                .And
                .Column(usercmduseroptions.Columns.USERCMDTYPE)
                    .Equals
                    .Value
                .And
                .Column(usercmduseroptions.Columns.CONTEXTID)
                    .Equals
                    .Value
                .And
                .Column(usercmduseroptions.Columns.CONTEXTTYPE)
                    .Equals
                    .Value
                .EndQuery;

        /// <summary>
        /// Arguments follow slot order: user, command type, context id, then context type. Context
        /// id comes before context type here, the reverse of the order GetUserCmdUserOptionsById
        /// uses.
        /// </summary>
        public long DeleteUserCmdUserOptionsById(long userNum, long userCmdType, long contextId, long contextType) {
            return _context.Execute(_deleteUserCmdUserOptionsByIdQuery,
                userNum, userCmdType, contextId, contextType);
            }

        public bool InsertUserCmdUserOptions(usercmduseroptions ucuo) {
            return _context.Insert(ucuo);
            }

        /// <summary>
        /// Three exact filters are followed by two In lists, so one call fetches options for many
        /// commands and contexts at once, sorted by sequence number.
        /// </summary>
        private IQuery _getUserCmdUserOptionsByIdQuery =
            Select
                .From<usercmduseroptions>()
                .Where
                    .Column(usercmduseroptions.Columns.USERNUM)
                        .Equals
                        .Value
                    .And
                    .Column(usercmduseroptions.Columns.USERCMDTYPE)
                        .Equals
                        .Value
                    .And
                    .Column(usercmduseroptions.Columns.CONTEXTTYPE)
                        .Equals
                        .Value
                    .And
                    .Column(usercmduseroptions.Columns.USERCMDNUM)
                        .In
                        .Values
                    .And
                    .Column(usercmduseroptions.Columns.CONTEXTID)
                        .In
                        .Values
                .OrderAscendingBy.Column(usercmduseroptions.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// The left outer join keeps commands that have no options row for this user and command
        /// type, and those rows have empty options columns. Because the user and type filters sit
        /// in the ON clause rather than in WHERE, they limit which options attach, not which
        /// commands return. Rows with operation number 0 are dropped, and the handler category's
        /// interface name must be in the supplied list.
        /// </summary>
        private static readonly IQuery _getUnityScriptCommandsByTypeIfUserIsManagerOrAdministratorQuery =
            Select
                .Columns(usercmdxunityscript.Columns.All, usercmddisplayinfo.Columns.All,
                         usercmduseroptions.Columns.All, unityhandlercat.Columns.All)
                .From<usercmdxunityscript>()
                .InnerJoin<usercmddisplayinfo>()
                .        On
                .        Column(usercmdxunityscript.Columns.USERCMDNUM)
                .            Equals
                .        Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .LeftOuterJoin<usercmduseroptions>()
                .        On
                .        Column(usercmduseroptions.Columns.USERCMDNUM)
                .            Equals
                .        Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .        And
                .        Column(usercmduseroptions.Columns.USERCMDTYPE)
                .            Equals
                .        Value
                .        And
                .        Column(usercmduseroptions.Columns.USERNUM)
                .            Equals
                .        Value
                .InnerJoin<unityscriptedoper>()
                .        On
                .        Column(unityscriptedoper.Columns.UNITYOPERNUM)
                .            Equals
                .        Column(usercmdxunityscript.Columns.UNITYOPERNUM)
                .InnerJoin<unityhandlercat>()
                .        On
                .        Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                .            Equals
                .        Column(unityscriptedoper.Columns.UNITYHANDCATNUM)
                .Where
                    .Column(usercmdxunityscript.Columns.UNITYOPERNUM)
                        .NotEquals
                        .ConstantValue(0)
                    .And
                    .Column(unityhandlercat.Columns.INTERFACENAME)
                        .In
                        .Values
                .OrderAscendingBy.Column(usercmduseroptions.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// This matches the manager query plus an inner join to the group links, so only commands
        /// linked to one of the listed groups return. A command linked to several listed groups
        /// comes back once for each matching group.
        /// </summary>
        private static readonly IQuery _getUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministratorQuery =
            Select
                .Columns(usercmdxunityscript.Columns.All, usercmddisplayinfo.Columns.All,
                         usercmduseroptions.Columns.All, unityhandlercat.Columns.All)
                .From<usercmdxunityscript>()
                .InnerJoin<usercmddisplayinfo>()
                .        On
                .        Column(usercmdxunityscript.Columns.USERCMDNUM)
                .            Equals
                .        Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .LeftOuterJoin<usercmduseroptions>()
                .        On
                .        Column(usercmduseroptions.Columns.USERCMDNUM)
                .            Equals
                .        Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .        And
                .        Column(usercmduseroptions.Columns.USERCMDTYPE)
                .            Equals
                .        Value
                .        And
                .        Column(usercmduseroptions.Columns.USERNUM)
                .            Equals
                .        Value
                .InnerJoin<unityscriptedoper>()
                .        On
                .        Column(unityscriptedoper.Columns.UNITYOPERNUM)
                .            Equals
                .        Column(usercmdxunityscript.Columns.UNITYOPERNUM)
                .InnerJoin<unityhandlercat>()
                .        On
                .        Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                .            Equals
                .        Column(unityscriptedoper.Columns.UNITYHANDCATNUM)
                .InnerJoin<usergxusercmd>()
                .        On
                .        Column(usergxusercmd.Columns.USERCMDNUM)
                .            Equals
                .        Column(usercmddisplayinfo.Columns.USERCMDNUM)
                .Where
                    .Column(usercmdxunityscript.Columns.UNITYOPERNUM)
                        .NotEquals
                        .ConstantValue(0)
                    .And
                    .Column(usergxusercmd.Columns.USERGROUPNUM)
                        .In
                        .Values
                    .And
                    .Column(unityhandlercat.Columns.INTERFACENAME)
                        .In
                        .Values
                .OrderAscendingBy.Column(usercmduseroptions.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Command type and user number fill the options join, and unityEventTypes fills the
        /// interface-name list.
        /// </summary>
        public
            IEnumerable<AggregateDataObject>
            GetUnityScriptCommandsByTypeIfUserIsManagerOrAdministrator(long userCmdType, long userNum, InClauseList unityEventTypes) {
            return _context.Execute(
                _getUnityScriptCommandsByTypeIfUserIsManagerOrAdministratorQuery,
                userCmdType, userNum, unityEventTypes);
            }


        /// <summary>
        /// ugList fills the group filter, which comes before the interface-name list in the query,
        /// so swapping the two lists changes the result.
        /// </summary>
        public IEnumerable<AggregateDataObject>
            GetUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministrator(long userCmdType, long userNum, InClauseList ugList, InClauseList unityEventTypes) {
            return _context.Execute(
                _getUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministratorQuery, userCmdType,
                userNum, ugList, unityEventTypes);
            }

        /// <summary>
        /// sysTaskIDs is matched against the options' command numbers, and each aggregate row is
        /// reduced to just its options object.
        /// </summary>
        public IEnumerable<usercmduseroptions>
            GetUserCmdUserOptionsById(long userNum, long userCmdType, long contextType, InClauseList sysTaskIDs, InClauseList contextIDs) {
            return _context
                .Execute(_getUserCmdUserOptionsByIdQuery, userNum, userCmdType, contextType,
                         sysTaskIDs, contextIDs)
                .Select(x => x.GetDataObject<usercmduseroptions>());
            }

        /// <summary>
        /// Runs the manager query with the two client-script interface names as the list.
        /// </summary>
        public IEnumerable<AggregateDataObject>
            GetClientScriptCommandsIfUserIsManagerOrAdministrator(long userCmdType, long userNum) {
            return _context.Execute(
                _getUnityScriptCommandsByTypeIfUserIsManagerOrAdministratorQuery,
                userCmdType, userNum, new InClauseList(_interFaceName));
            }


        /// <summary>
        /// Runs the group-limited query with ugList as the group filter and the two client-script
        /// interface names as the interface list.
        /// </summary>
        public IEnumerable<AggregateDataObject>
            GetClientScriptCommandsIfUserIsNotManagerOrAdministrator(long userCmdType, long userNum, InClauseList ugList) {
            return _context.Execute(
                _getUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministratorQuery, userCmdType,
                userNum, ugList, new InClauseList(_interFaceName));
        }
    }
}
