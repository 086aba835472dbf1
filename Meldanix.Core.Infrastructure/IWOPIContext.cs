using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Handles all database operations for the Wopi host
    /// </summary>
    public interface IWOPIContext
    {
        // Wopi Settings
        /// <summary>
        /// Get's the wopi host's current settings
        /// </summary>
        wopisettings GetWopiSettings();


        // Edit Session
        /// <summary>
        /// Retrieves an edit session by the Item & User Numbers
        /// </summary>
        /// <param name="itemnum">Unique identifier of the item</param>
        /// <param name="usernum">Unique identifier of the user</param>
        editsession GetEditSessionByItemNumAndUserNum(long itemnum, long usernum);

        /// <summary>
        /// Retreives an edit session by its lockguid
        /// </summary>
        /// <param name="lockGuid">Unique identifier of the editsession to return</param>
        editsession GetEditSessionByLockGuid(string lockGuid);

        /// <summary>
        /// Retreives an edit session by its access token
        /// </summary>
        /// <param name="accessToken">Access token of the editsession</param>
        editsession GetEditSessionByAccessToken(string accessToken);

        /// <summary>
        /// Retreives an edit session by its item number
        /// </summary>
        /// <param name="itemnum">Unique identifier of the item</param>
        editsession GetEditSessionByItemNum(long itemnum);

        /// <summary>
        /// Returns a list of all current editsessions
        /// </summary>
        IEnumerable<editsession> GetEditSessionList();

        /// <summary>
        /// Removes an edit session by lockGuid
        /// </summary>
        /// <param name="guid">Unique identifiter of the edit session to remove</param>
        long RemoveEditSessionByGuid(string guid);

        /// <summary>
        /// Removes an edit session by its associated unique token (accesstoken)
        /// </summary>
        /// <param name="accessToken">Token of the editsession to remove</param>
        long RemoveEditSessionByAccessToken(string accessToken);

        /// <summary>
        /// Removes an edit session by itemNum and userNum
        /// </summary>
        /// <param name="itemNum">Item number of the editsession to remove</param>
        /// <param name="userId">Usernum of the editsession to remove</param>
        long RemoveEditSessionByItemNumAndUserNum(long itemNum, long userId);

        /// <summary>
        /// Creates an edit session record based on the input parameters
        /// </summary>
        /// <param name="editSession">The editSession record to create</param>
        bool SaveEditSession(editsession editSession);

        /// <summary>
        /// Updates an editsession record by the supplied lockguid
        /// </summary>
        /// <param name="editSession">The editSession record to update</param>
        /// <param name="guid">The lockguid of the record to update</param>
        long UpdateEditSessionByGuid(editsession editSession, string guid);

        /// <summary>
        /// Updates an editsession record by the supplied access token
        /// </summary>
        /// <param name="editSession">The editSession record to update</param>
        /// <param name="accessToken">The access token of the record to update</param>
        long UpdateEditSessionByToken(editsession editSession, string accessToken);


        // UserXEditsession
        /// <summary>
        /// Creates an user x editsession record based on the input parameters
        /// </summary>
        /// <param name="userxEditsession">The userxeditsession record to create</param>
        bool SaveUserXEditsession(userxeditsession userxEditsession);

        /// <summary>
        /// Updates an edit session record based on the associated item and user number
        /// </summary>
        /// <param name="editSession">The editSession record to update</param>
        /// <param name="itemNum">Unique identifier of the item num to update</param>
        /// <param name="userNum">Unique identifier of the user num to update</param>
        long UpdateEditSessionByItemNumAndUserNum(editsession editSession, long itemNum, long userNum);

        /// <summary>
        /// Returns a list of userxedit sessions by an item number
        /// </summary>
        /// <param name="itemnum">Unique identifier of the item to return</param>
        IEnumerable<userxeditsession> GetUserXEditSessionsByItemNum(long itemnum);

        /// <summary>
        /// Removes user x edit sessions by item number
        /// </summary>
        /// <param name="itemNum">Unique identifier of the item to remove</param>
        long RemoveUserXEditSessionByItemNum(long itemNum);

        /// <summary>
        /// Removes user x edit sessions by itemNum, userNum and access token
        /// </summary>
        /// <param name="itemNum">Unique identifier of the item to remove</param>
        /// <param name="userNum">Unique identifier of the associated user</param>
        /// <param name="accessToken">Access token of the associated user</param>
        long RemoveUserXEditSessionByItemNumUserNumAndToken(long itemNum, long userNum, string accessToken);


        // CheckoutTable
        /// <summary>
        /// Removes an item from the checkouttable sql table.
        /// </summary>
        /// <param name="checkoutTable">CheckoutTable object containing item information to remove from the checkout table</param>
        long RemoveCheckOutTable(checkouttable checkoutTable);

        /// <summary>
        /// Gets checked out item identifier by its guid, associated with the system's item library source
        /// </summary>
        /// <param name="guid">The guid of the item to return</param> 
        checkouttable GetCheckoutItemByLockGuid(string guid);
    }

}
