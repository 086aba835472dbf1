/*
 * Writes structured locking events to the shared logger. Each public method fills a MessageObject
 * tagged with the "locking" category and the lock's fields, then passes it to Logger.ILogger.
 * WriteLockMessage takes its message text from a static enum-to-text table that the static
 * constructor fills once, while LockFound uses its own fixed text. Both methods swallow any
 * exception and report the outcome only through their Boolean result.
 */
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Locking
{
    public static class LockLogWriter
    {
        #region enum
        /// <summary>
        /// Do not change values for existing messages.  New values
        /// should be appended at the end.  Failure to abide by this
        /// will break the web diagnostics log pages.
        /// </summary>
        public enum LockMessages
        {
            LockFound = 0,
            LockNotFound = 1,
            LockRemoved = 2,
            LockSucceeded = 3,
            LockReacquired = 4,
            LockFailed = 5,
            LockInserted = 6,
            LockUnavailable = 7,
        }
        #endregion

        #region Properties
        /// <summary>
        /// The content type ID logged for a lock whose caller names no content type.
        /// </summary>
        public const Int64 DefaultContentType = 0;

        /// <summary>
        /// The content class ID logged for a lock whose caller names no content class.
        /// </summary>
        public const Int64 DefaultContentClassType = 0;

        /// <summary>
        /// WriteLockMessage looks texts up here. The setter is public, so assigning a new
        /// dictionary discards the entries the static constructor added.
        /// </summary>
        public static Dictionary<LockMessages, string> LockMessageTextDictionary { get; set; } = new Dictionary<LockMessages, string>();
        #endregion

        #region Construction
        /// <summary>
        /// Runs once, before the class is first used. Dictionary.Add throws on a repeated key, so
        /// each enum value can appear here at most once. LockInserted and LockUnavailable get no
        /// text, so WriteLockMessage logs them with empty message text.
        /// </summary>
        static LockLogWriter()
        {
            LockMessageTextDictionary.Add(LockMessages.LockFound, "Lock found for item");
            LockMessageTextDictionary.Add(LockMessages.LockNotFound, "No lock found for item");
            LockMessageTextDictionary.Add(LockMessages.LockRemoved, "Item successfully unlocked");
            LockMessageTextDictionary.Add(LockMessages.LockSucceeded, "Item successfully locked");
            LockMessageTextDictionary.Add(LockMessages.LockReacquired, "Reacquired lock on item");
            LockMessageTextDictionary.Add(LockMessages.LockFailed, "Failed to lock item");
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Records the lock owner's name and session ID in addition to the fields WriteLockMessage
        /// records. Returns true once the logger has accepted the marker, and false if building or
        /// logging it threw.
        /// </summary>
        public static Boolean LockFound( String lockType,
            Int64 keyID, String lockStatus, String lockOwner,
            Int64 lockOwnerSessionID, Int64 contentTypeID,
            Int64 contentClassID, LogLevel level = LogLevel.Information)
        {
            try
            {
                MessageObject marker = new MessageObject(LogLevel.Information, "locking", "Lock found for item");
                marker["LockType"] = lockType;
                marker["LockKeyID"] = keyID;
                marker["LockStatus"] = lockStatus;
                marker["LockOwner"] = lockOwner;
                marker["LockOwnerSessionID"] = lockOwnerSessionID;
                marker["ContentClassID"] = contentClassID;
                marker["ContentTypeID"] = contentTypeID;

                Logger.ILogger.LogMessage(marker);
                return true;
            }
            catch
            {
                // Problems writing logs are ignored.
            }
            return false;
        }

        /// <summary>
        /// Resolves the text for message from LockMessageTextDictionary and falls back to an empty
        /// text when the table has no entry. Unlike LockFound, it records no owner fields. Returns
        /// false only when an exception was swallowed.
        /// </summary>
        public static Boolean WriteLockMessage(LockMessages message,
            String lockType, Int64 keyID, String lockStatus,
            Int64 contentTypeID, Int64 contentClassID, LogLevel level = LogLevel.Information)
        {
            try
            {
                string levelKey = string.Empty;
                if (LockMessageTextDictionary.ContainsKey(message))
                {
                    levelKey = LockMessageTextDictionary[message];
                }

                MessageObject marker = new MessageObject(LogLevel.Information, "locking", levelKey);
                marker["LockType"] = lockType;
                marker["LockKeyID"] = keyID;
                marker["LockStatus"] = lockStatus;
                marker["ContentTypeID"] = contentTypeID;
                marker["ContentClassID"] = contentClassID;

                Logger.ILogger.LogMessage(marker);
                return true;
            }
            catch
            {
                // Problems writing logs are ignored.
            }
            return false;
        }
        #endregion
    }
}
