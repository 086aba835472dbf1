using FenteLor;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Provides methods for ad hoc user command operations.
    /// </summary>
    public interface IUserCommandContext
    {
        #region usercmddisplayinfo

        /// <summary>
        /// Performs delete operation on usercmddisplayinfo table
        /// </summary>
        /// <param name="userCmdNum">Need to pass userCmdNum as param</param>
        /// <returns>returns count of total records deleted</returns>
        long DeleteUserCmdDisplayInfoById(long userCmdNum);

        /// <summary>
        /// Inserts the record to usercmddisplayinfo table
        /// </summary>
        /// <param name="ucdi">Need to pass usercmddisplayinfo object as param</param>
        /// <returns>boolean value</returns>
        bool InsertUserCmdDisplayInfo(usercmddisplayinfo ucdi);

        #endregion

        #region usergxusercmd

        /// <summary>
        /// Performs delete operation on usergxusercmd table
        /// </summary>
        /// <param name="userCmdNum">Need to pass userCmdNum as param</param>
        /// <returns>returns count of total records deleted</returns>
        long DeleteUserGxUserCmdById(long userCmdNum);

        /// <summary>
        /// Inserts the record to usergxusercmd table
        /// </summary>
        /// <param name="uguc">Need to pass usergxusercmd object as param</param>
        /// <returns>boolean value</returns>
        bool InsertUserGxUserCmd(usergxusercmd uguc);

        #endregion

        #region usercmduseroptions

        /// <summary>
        /// Performs delete operation on usercmduseroptions table
        /// </summary>
        /// <param name="userNum">Need to pass userNum as param</param>
        /// <param name="userCmdType">Need to pass userCmdType as param</param>
        /// <param name="contextId">Need to pass contextId as param</param>
        /// <param name="contextType">Need to pass contextType as param</param>
        /// <returns>returns count of total records deleted</returns>
        long DeleteUserCmdUserOptionsById(long userNum, long userCmdType, long contextId, long contextType);

        /// <summary>
        /// Inserts the record to usercmduseroptions table
        /// </summary>
        /// <param name="ucuo">Need to pass usercmduseroptions object as param</param>
        /// <returns>boolean value</returns>
        bool InsertUserCmdUserOptions(usercmduseroptions ucuo);


        /// <summary>
        /// Gets the UserCommands based on usercmdtype and unity event types when we don't have high permissions
        /// </summary>
        /// <param name="userCmdType"></param>
        /// <param name="userNum"></param>
        /// <param name="ugList"></param>
        /// <param name="unityEventTypes"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministrator(long userCmdType, long userNum, InClauseList ugList, InClauseList unityEventTypes);

        /// <summary>
        /// Gets the UserCommands based on usercmdtype and unity event types ptype when we have high permissions
        /// </summary>
        /// <param name="userCmdType"></param>
        /// <param name="userNum"></param>
        /// <param name="unityEventTypes"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetUnityScriptCommandsByTypeIfUserIsManagerOrAdministrator(long userCmdType, long userNum, InClauseList unityEventTypes);

        /// <summary>
        /// Gets the ClientScript commands for the user based on usercmdtype.
        /// </summary>
        /// <param name="userCmdType"></param>
        /// <param name="userNum"></param>
        /// <param name="ugList"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetClientScriptCommandsIfUserIsNotManagerOrAdministrator(long userCmdType, long userNum, InClauseList ugList);

        /// <summary>
        /// Gets the ClientScript commands for the user based on usercmdtype.
        /// </summary>
        /// <param name="userCmdType"></param>
        /// <param name="userNum"></param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetClientScriptCommandsIfUserIsManagerOrAdministrator(long userCmdType, long userNum);

        /// <summary>
        /// Gets the UserCmd user options bases on user num and user cmd type
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="userCmdType"></param>
        /// <param name="sysTaskIDs"></param>
        /// <param name="contextIDs"></param>
        /// <param name="contextType"></param>
        /// <returns></returns>
        IEnumerable<usercmduseroptions> GetUserCmdUserOptionsById(
            long userNum,
            long userCmdType,
            long contextType,
            InClauseList sysTaskIDs,
            InClauseList contextIDs);

        #endregion
    }
}
