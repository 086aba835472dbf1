using Meldanix.Core;
using Meldanix.Core.Workflow;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using System;
using System.Xml.Serialization;

namespace Meldanix.Office.Services
{
    internal static class Utility
    {
        /// <summary>
        /// Tries a check-in lock on doc. lockObtained is true only when the caller ends up holding
        /// the lock; checkedOut and lockUserName describe the current holder. Throws
        /// ArgumentException when doc is null.
        /// </summary>
        internal static void DocumentCheckOut(Session session, Document doc, ref bool lockObtained, ref bool checkedOut, ref string lockUserName)
        {
            lockObtained = false; // The check-in/check-out (document lock) was not obtained
            if (doc != null)
            {
                DocumentLockStatus outStatus = null;
                // TryLock's result is only the starting value; the branches below can raise
                // checkedOut to true but never lower it.
                checkedOut = doc.TryLock(LockTypes.CheckIn, out outStatus);
                lockUserName = null;
                long userID = 0; // We don't actually get a user ID from some of the tests that fail, so default this to zero

                // Check the status to see what got returned...
                if (outStatus?.Status == DocumentLock.Unlocked)
                {
                    // The item wasn't previously checked out, so you have the check-in/check-out
                    lockObtained = true;
                    userID = outStatus.Session.User.ID;
                }
                else if (outStatus?.Status == DocumentLock.ExclusivelyLockedByCaller || outStatus?.Status == DocumentLock.SharedLockedByCaller)
                {
                    // If we get back one of these two statuses, then it doesn't matter who locked the item, since 
                    // it is currently checked out.
                    checkedOut = true;
                    userID = outStatus.UserWithLock.ID;
                    // For a shared lock the caller counts as holding it only when the lock's user
                    // is the session user; an exclusive lock leaves lockObtained false.
                    if (outStatus.Status == DocumentLock.SharedLockedByCaller)
                    {
                        // You obtained the lock, since the item was already checked out
                        lockObtained = session.User.ID == userID;
                    }
                }
                else if (outStatus?.DocLockUserID.HasValue == true)
                {
                    // This is the most reliable source for user ID, but it's null if all you do is a TryLock() when 
                    // verifying if something's checked out...rather than actually checking it out (which would
                    // also lock it)
                    userID = outStatus.DocLockUserID.Value;
                }
                else if (outStatus?.PersistentLock != null)
                {
                    // While we don't get back the name of the user, we can figure out the user who did the lock via
                    // this structure...
                    userID = outStatus.PersistentLock.UserID;
                }
                else if (outStatus != null)
                {
                    // Only this branch takes the name from the status itself; userID stays zero on
                    // this path.
                    UserInfo userInfo = outStatus.UserWithLock;
                    if (userInfo != null)
                    {
                        if (userInfo.ID == session.User.ID)
                        {
                            checkedOut = true;
                        }
                        lockUserName = userInfo.Name;
                    }
                }

                // Regardless, we want to convert our User ID into a User name, regardless of where we got it...
                CachedUserInfoProvider provider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
                if (provider != null && userID != 0)
                {
                    // Runs whenever a user ID was found.
                    lockUserName = provider.Find(userID).Name;
                }
            }
            else
            {
                throw new ArgumentException("documentID must be specified");
            }
        }

        /// <summary>
        /// Check in a checked-out document
        /// </summary>
        internal static bool DocumentCheckIn(Session session, long docID)
        {
            if (docID != 0)
            {
                // Any nonzero ID is loaded and unlocked; the result says whether the check-in lock
                // was released.
                Document doc = Document.FromID(session, docID);
                return doc.TryUnlock(LockTypes.CheckIn);
            }
            else
            {
                throw new ArgumentException("documentId must be specified");
            }
        }

        /// <summary>
        /// Is Document Locked to Current User.
        /// </summary>
        internal static bool IsDocumentLockedToCurrentUser(Session session, Document doc)
        {
            bool locked = false;
            // True only when the document is locked and the lock is exclusive; a null doc or a
            // shared lock gives false.
            if (doc != null && new LockManager(session).IsLocked(new LockableItem(session, doc), out LockableItem item))
            {
                locked = item.LockStatus == Meldanix.Common.Core.LockStatus.Exclusive;
            }

            return locked;
        }
    }
}
