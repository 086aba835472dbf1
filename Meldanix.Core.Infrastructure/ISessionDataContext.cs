/*
 * Declares session-related data access: clearing a user's locks, work item locks and document
 * checkouts for one session, plus inserting, reading, updating and deleting auth tokens.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace Meldanix.Core.Infrastructure
{
    public interface ISessionDataContext
    {
        IDisposable ObtainSustainedConnection();

        long DeleteLockKeysByUserNumAndSessionID(long userNum, long sessionID);

        long DeleteWorkItemLockByUserNumAndSessionID(long userNum, long sessionID);

        long DeleteDocCheckoutByUserNumAndSessionID(long userNum, long sessionID);

        bool InsertAuthToken(authtoken authToken);

        long DeleteAuthToken(string authTokenID);

        /// <summary>
        /// The token ID sits between the DateTime arguments, so the three DateTimes must be passed
        /// in the declared order: expiredate, subtract, maxValue.
        /// </summary>
        long UpdateAuthToken(DateTime expiredate, string authTokenID, DateTime subtract, DateTime maxValue);

        long AuthTokenExist(string authTokenID);

        authtoken GetAuthProperties(string authTokenID);

        authtoken GetActiveSessionByGuid(string sessionId);
    }
}
