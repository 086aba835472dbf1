using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.HTML;
using Meldanix.Data;
using Meldanix.Expressions;
using Meldanix.Impersonation;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Localization;
using QueryKeyword = Meldanix.Core.QueryKeyword;

namespace Meldanix.Workflow.Core
{
    public static partial class WorkflowUtils
    {
        public const float FPTolerance = 1e-06f;

        public static IKeyword GetKeyword(ISession session, IWorkItem document, long keyTypeID, long instance)
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( document, "document" );
            Guard.VerifyArgumentGreaterThanZero( keyTypeID, "keyTypeID" );
            Guard.DoNotVerify( instance );

            int recordInstance = 1;
            // This cast throws InvalidCastException when the work item has no keywords.
            ICoreObjectList<IKeywordRecord> keyRecords = ( ( IWorkItemWithKeywords )document ).KeywordRecords;

            IKeywordType keywordType = ServiceProvider.GetRequiredService<IKeywordTypeProvider>().GetKeywordType( session.DataSourceName, keyTypeID );

            // all this loopin just cuz the dataobjectlist object doesnt support indexed property access
            foreach ( IKeywordRecord keyRecord in keyRecords )
            {
                foreach ( IKeyword key in keyRecord.Keywords.GetKeywordsOfType( keywordType.ID ) )
                {
                    if ( instance == recordInstance )
                    {
                        return key;
                    }
                    recordInstance++;
                }
            }
            return null;
        }

        public static bool GetIsKeywordsReadOnly(IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            var queueItem = workItem as IWorkItemWithKeywords;

            return queueItem is not null && queueItem.IsKeywordsReadOnly;
        }

        ///<summary>
        /// checks to see if a user is either a super user (userid == 1) or has
        /// a privilege to edit and/or delete Workflow Queue Items
        ///</summary>
        ///<param name="session">The current session </param>
        ///<param name="user">The user to test against</param>
        ///<returns>true if the user has access or false if the user does not have access.</returns>
        public static bool IsWorkflowAdministratorUser(ISession session, IUser user)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(user, "user");

            // User ID 1 bypasses the privilege check. The privilege is read through the session,
            // so it is granted only when the user argument is the session's user.
            bool hasSecurity = (user.ID == 1);
            if (!hasSecurity)
                hasSecurity = user.ID == ((Session)session).User.ID && User.AccessPermissions(( (Session)session ), ClientPrivilege.DOC_EDIT_QUEUE_ITEM_TYPE);
            return hasSecurity;

        }

        /// <summary>
        /// Try and lock the work item for the current session
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="workItem">work item to lock</param>
        /// <returns></returns>
        public static bool TryLockWorkItem(ISession session, IWorkItem workItem, out bool lockedByThis)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            UserInfo lockedBy;
            return TryLockWorkItem(session, workItem, out lockedBy, out lockedByThis);
        }

        /// <summary>
        /// Try and lock the work item for the current session
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="workItem">work item to lock</param>
        /// <param name="lockedBy">userinfo of user holding lock</param>
        /// <returns></returns>
        public static bool TryLockWorkItem(ISession session, IWorkItem workItem, out UserInfo lockedBy, out bool lockedByThis)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            lockedByThis = false;
            bool gotLock = false;

            lockedBy = null;
            LockManager manager = new LockManager((Session)session);
            LockableItem lockableItem = null;
            WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, LockType.CriticalOperation); 
            // TryLock returning true does not mean this call created the lock. lockedByThis is set
            // only when the returned item reports Locked, which is how a lock this session already
            // held is told apart from a new one.
            if (manager.TryLock(new WorkflowLockableItem((Session)session, lockable), out lockableItem))
            {
                gotLock = true;
                //If the lock was acquired by this call
                if ((lockableItem != null) && (lockableItem.LockStatus == LockStatus.Locked))
                {
                    lockedByThis = true;
                }


            }
            else
            {
                UserInfo lockedByUserInfo = null;
                // The holder is looked up only when the lock reports a positive user ID; otherwise
                // lockedBy stays null.
                if ( (lockableItem != null) && (lockableItem.UserID > 0))
                {
                    lockedByUserInfo = UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(lockableItem.UserID);
                    lockedBy = lockedByUserInfo;
                }

                //Write to the workflow trace for debugging
                StringBuilder trace = new StringBuilder(64);
                trace.AppendFormat("Content Type [{0}] ID [{1}]  Class ID [{2}] {3} is locked", 
                    workItem.WorkItemType, workItem.ID, workItem.ClassID, workItem.Name);
                if (lockedByUserInfo != null)
                {
                    trace.AppendFormat(" by user [{0}] {1}", lockedByUserInfo.ID, lockedByUserInfo.Name);
                }
                WorkflowTrace.GetWorkflowTrace(session).Write(trace.ToString());
            }
            return gotLock;
        }

        /// <summary>
        /// Unlock the work item
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="workItem">work item to unlock</param>
        public static void UnlockWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            LockManager manager = new LockManager((Session)session);
            WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, LockType.CriticalOperation);
            manager.Unlock(new WorkflowLockableItem((Session)session, lockable));
        }

        /// <summary>
        /// Try to unlock the work item. If any exceptions occur, return false (so callers that don't want
        /// exceptions can easily swallow them).
        /// </summary>
        /// <param name="session">    current session   </param>
        /// <param name="workItem">   work item to unlock</param>
        public static bool TryUnlockWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            return TryUnlockWorkItem(session, workItem, LockType.CriticalOperation);
        }

        /// <summary>
        /// Try to unlock the work item. If any exceptions occur, return false (so callers that don't want
        /// exceptions can easily swallow them).
        /// </summary>
        /// <param name="session">    current session   </param>
        /// <param name="workItem">   work item to unlock</param>
        public static bool TryUnlockWorkItem(ISession session, IWorkItem workItem,  LockType lockType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            LockManager manager = new LockManager((Session)session);
            WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, lockType);
            return manager.TryUnlock(new WorkflowLockableItem((Session)session, lockable));
        }

        /// <summary>
        /// Remove "exclusive view" and "critical operation" lock values for the provided item.  
        /// This should ONLY be called for a work item that is deleted.
        /// </summary>
        /// <param name="session">    current session.  Cannot be null.  </param>
        /// <param name="workItem">   work item to unlock.  Cannot be null.  </param>
        /// <exception cref="ArgumentNullException">If session or workItem is null.  </exception>
        public static void RemoveWorkflowLocksForDeletedItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            LockManager manager = new LockManager((Session)session);
            // Only UniversalCriticalOperation and ExclusiveView are released here, not
            // CriticalOperation.
            WorkflowLockableItem cfgLockable = new WorkflowLockableItem((Session)session, new WorkflowLockable(session.DataSourceName, workItem, LockType.UniversalCriticalOperation));
            WorkflowLockableItem worklowLockable = new WorkflowLockableItem((Session)session, new WorkflowLockable(session.DataSourceName, workItem, LockType.ExclusiveView));
            LockableItemList lockableItems = new LockableItemList();
            lockableItems.Add(cfgLockable);
            lockableItems.Add(worklowLockable);
            LockableItemList itemsToRelease = lockableItems;

            manager.UnlockMultiple(itemsToRelease);
        }//RemoveWorkflowLocksForDeletedItem

        /// <summary>
        /// Checks whether the keyword type holds alphanumeric values
        /// </summary>
        /// <param name="dataSourceName">data source of the keyword type</param>
        /// <param name="keywordTypeID">keyword type id, or a negative default keyword type</param>
        /// <returns>true if the keyword type is alphanumeric</returns>
        public static bool IsKeywordTypeAlphanumeric(string dataSourceName, long keywordTypeID)
        {
            Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
            Guard.DoNotVerify( keywordTypeID );

            if ( keywordTypeID > 0 )
            {
                KeywordType keywordType = KeywordType.FromID( dataSourceName, keywordTypeID );
                if ( keywordType != null )
                {
                    return KeywordValueUtility.IsAlphaNumeric( keywordType.DataType );
                }
                // An ID with no keyword type throws instead of returning false.
                throw new NotSupportedException( string.Format( "Invalid keyword type {0}", keywordTypeID ) );
            }

            // Non-positive IDs are read as built-in default keyword types, of which only the
            // queue, document and document type names are alphanumeric.
            DefaultKeywordTypes defaultKeywordType = ( DefaultKeywordTypes )keywordTypeID;
            return ( defaultKeywordType == DefaultKeywordTypes.QueueName ) ||
                   ( defaultKeywordType == DefaultKeywordTypes.DocumentName ) ||
                   ( defaultKeywordType == DefaultKeywordTypes.DocumentTypeName );
        }

        /// <summary>
        /// Compare two values using the operator, converting strings to numbers or dates where possible
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="value1">The left operand in the compare</param>
        /// <param name="value2">The right operand in the compare</param>
        /// <param name="compareOperator">The operator</param>
        /// <param name="ignoreCase">Ignore case</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        public static bool CompareObjectValues( ISession session, object value1, object value2, OperatorType compareOperator, bool ignoreCase )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( value1 );
            Guard.DoNotVerify( value2 );

            // Either value being null throws a NullReferenceException here.
            Type type1 = value1.GetType();
            Type type2 = value2.GetType();

            // A string is converted only when it is paired with a non-string. If the other side is
            // a DateTime, the string is parsed as a date; otherwise it is parsed as a decimal.
            if ( ( type1 == typeof( string ) || type2 == typeof( string ) ) && ( type1 != type2 ) )
            {
                if ( type1 == typeof( DateTime ) || type2 == typeof( DateTime ) )
                {
                    DateTime dateValue;
                    if ( type1 == typeof( string ) )
                    {
                        if ( DateTime.TryParse( value1.ToString(), out dateValue ) )
                        {
                            value1 = dateValue;
                            type1 = typeof( DateTime );
                        }
                    }
                    else if ( DateTime.TryParse( value2.ToString(), out dateValue ) )
                    {
                        value2 = dateValue;
                        type2 = typeof( DateTime );
                    }
                }
                else
                {
                    decimal decimalValue;
                    if ( type1 == typeof( string ) )
                    {
                        if ( decimal.TryParse( value1.ToString(), out decimalValue ) )
                        {
                            value1 = decimalValue;
                            type1 = typeof( decimal );
                        }
                    }
                    else if ( decimal.TryParse( value2.ToString(), out decimalValue ) )
                    {
                        value2 = decimalValue;
                        type2 = typeof( decimal );
                    }

                    // If neither side became a decimal, both sides fall back to strings, which
                    // later allows only Is and IsNot.
                    if ( type1 != typeof( decimal ) && type2 != typeof( decimal ) )
                    {
                        value1 = value1.ToString();
                        type1 = typeof( string );
                        value2 = value2.ToString();
                        type2 = typeof( string );
                    }
                }
            }

            decimal decimal1;
            decimal decimal2;
            // A string pair is first tried as decimals and then as dates. For example, "10" and
            // "9" compare as 10 > 9, not ordinally as strings.
            if ( type1 == typeof( string ) && type2 == typeof( string ) &&
                 decimal.TryParse( value1.ToString(), out decimal1 ) && decimal.TryParse( value2.ToString(), out decimal2 ) )
            {
                value1 = decimal1;
                type1 = typeof( decimal );
                value2 = decimal2;
                type2 = typeof( decimal );
            }

            DateTime date1;
            DateTime date2;
            if ( type1 == typeof( string ) && type2 == typeof( string ) &&
                 DateTime.TryParse( value1.ToString(), out date1 ) && DateTime.TryParse( value2.ToString(), out date2 ) )
            {
                value1 = date1;
                type1 = typeof( DateTime );
                value2 = date2;
                type2 = typeof( DateTime );
            }

            // Trailing whitespace is trimmed so that padded database values such as "abc   " equal
            // "abc".
            if ( type1 == typeof( string ) )
            {
                value1 = ( ( string )value1 ).TrimEnd();
            }
            if ( type2 == typeof( string ) )
            {
                value2 = ( ( string )value2 ).TrimEnd();
            }

            // For two strings, only Is and IsNot are supported. Any other operator is logged to
            // the trace and returns false instead of throwing.
            if ( type1 == typeof( string ) && type2 == typeof( string ) &&
                 compareOperator != OperatorType.Is && compareOperator != OperatorType.IsNot )
            {
                WorkflowTrace.GetWorkflowTrace( session ).Write( string.Format( "Comparing value '{0}' to '{1}' as strings using operator '{2}' is not supported.  Result has been set to false.", value1, value2, compareOperator ) );
                return false;
            }

            WorkflowTrace.GetWorkflowTrace( session ).Write( string.Format( "Comparing value [{0}] '{1}' to [{2}] '{3}' using operator '{4}'.", type1, value1, type2, value2, compareOperator ) );

            VariantCompareResult compareResult = ServiceProvider.GetRequiredService<IVariantAPIProvider>().GetVariantAPI().Compare( value1, value2, ignoreCase );

            bool result = false;
            // An operator outside these six cases leaves result false.
            switch ( compareOperator )
            {
                case OperatorType.Is:
                    result = ( compareResult == VariantCompareResult.Equal );
                    break;

                case OperatorType.IsNot:
                    result = ( compareResult != VariantCompareResult.Equal );
                    break;

                case OperatorType.Greater:
                    result = ( compareResult == VariantCompareResult.Greater );
                    break;

                case OperatorType.GreaterEqual:
                    result = ( compareResult == VariantCompareResult.Greater ) || ( compareResult == VariantCompareResult.Equal );
                    break;

                case OperatorType.Less:
                    result = ( compareResult == VariantCompareResult.Less );
                    break;

                case OperatorType.LessEqual:
                    result = ( compareResult == VariantCompareResult.Less ) || ( compareResult == VariantCompareResult.Equal );
                    break;
            }

            return result;
        }

        /// <summary>
        /// Checks whether the client allows the suspended task type
        /// </summary>
        public static bool DoesClientSupportSuspendedTask( SuspendedTaskType suspendedTaskType, ITaskExecutionArgs executionArgs )
        {
            Guard.DoNotVerify( executionArgs );

            return ( executionArgs.AllowedSuspendedTaskTypes == null ) || executionArgs.AllowedSuspendedTaskTypes.Contains( suspendedTaskType );
        }

        /// <summary>
        /// Checks to see if a user is the system auto-fed user.
        /// </summary>
        public static bool IsInstitutionalSuperUser( User user )
        {
            Guard.VerifyArgumentNotNull( user, "user" );

            return user.Settings.InstitutionalSuperUser;
        }

        /// <summary>
        /// Thin methods to LockManager.TryLock(LockableItem)
        /// </summary>
        public static bool TryLockWorkItem(ISession session, IWorkItem workItem, LockType lockType, out LockableItem lockable)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify( workItem );

            LockManager manager = new LockManager((Session)session);
            WorkflowLockable wfLockable = new WorkflowLockable(session.DataSourceName, workItem, lockType);

            return manager.TryLock(new WorkflowLockableItem((Session)session, wfLockable), out lockable);
        }

        /// <summary>
        /// Check if work item is locked by one of the users' sessions. will return false
        /// if the work item is locked by this session
        /// </summary>
        /// <param name="session">Session to test in context of</param>
        /// <param name="workItem">WorkItem to test lock on</param>
        /// <param name="lockType">The lock type to test</param>
        /// <returns>true if locked by a session that is not this session</returns>
        public static bool IsLockedByDifferentSession(ISession session, IWorkItem workItem, LockType lockType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify( workItem );

            LockManager manager = new LockManager((Session)session);
            WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, lockType);
            LockableItem lockableItem;
            //This allows shared and indirect locks to be ignored when testing the item.
            if ( manager.IsLocked( new WorkflowLockableItem( (Session)session, lockable ), out lockableItem ) )
            {
                return ( ( lockableItem.LockStatus == LockStatus.LockedByAnotherProcess ) ||
                    ( lockableItem.LockStatus == LockStatus.LockedBySameProcess ) );
            }
            else
            {
                return false;
            }
        }//IsLockedByDifferentSession

        /// <summary>
        /// Check if work item is locked by current session. 
        /// </summary>
        /// <param name="session">Session to test in context of</param>
        /// <param name="workItem">WorkItem to test lock on</param>
        /// <param name="lockType">The lock type to test</param>
        /// <returns>true if locked by the current session</returns>
        public static bool IsLocked(ISession session, IWorkItem workItem, LockType lockType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify( workItem );

            LockManager manager = new LockManager((Session)session);
            WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, lockType);
            LockableItem lockableItem;
            //This allows shared and indirect locks to be ignored when testing the item.
            if ( manager.IsLocked( new WorkflowLockableItem( (Session)session, lockable ), out lockableItem ) )
            {
                // Only a lock owned by this session counts; locks held by other sessions return
                // false.
                return ( lockableItem.LockStatus == LockStatus.LockedBySelf );
            }
            else
            {
                return false;
            }
        }//IsLocked

        /// <summary>
        /// Create an Autofeed lock for the current session
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="workItem">work item to lock</param>
        /// <param name="addExclusiveViewLock">whether to add an exclusive view lock</param>
        /// <returns></returns>
        public static bool TryCreateAutofeedLock(ISession session, IWorkItem workItem, bool addExclusiveViewLock)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify( workItem );
            Guard.DoNotVerify( addExclusiveViewLock );

            LockableItemList afterLocks;
            bool result = false;
            // Another session's ExclusiveView lock blocks the autofeed lock without any attempt to
            // lock.
            if (!WorkflowUtils.IsLockedByDifferentSession(session, workItem, LockType.ExclusiveView))
            {
                LockableItemList beforeLocks = new LockableItemList();
                WorkflowLockable lockable = new WorkflowLockable(session.DataSourceName, workItem, LockType.UniversalCriticalOperation);
                WorkflowLockable lockable2 = new WorkflowLockable(session.DataSourceName, workItem, LockType.CriticalOperation);
                beforeLocks.Add(new WorkflowLockableItem((Session)session, lockable));
                beforeLocks.Add(new WorkflowLockableItem((Session)session, lockable2));
                if (addExclusiveViewLock)
                {
                    // add an exclusive view lock to before lists
                    WorkflowLockable lockable3 = new WorkflowLockable(session.DataSourceName, workItem, LockType.ExclusiveView);
                    beforeLocks.Add(new WorkflowLockableItem((Session)session, lockable3));
                }
                LockManager manager = new LockManager((Session)session);
                // On success the CriticalOperation lock is released, which leaves
                // UniversalCriticalOperation (and ExclusiveView when requested) held. On failure
                // every requested lock is released so that no partial set remains.
                result = manager.TryLockMultiple(beforeLocks, out afterLocks);	
                if (result)
                    WorkflowUtils.UnlockWorkItem(session, workItem);
                else
                    manager.UnlockMultiple(beforeLocks);		
            }
            return result;
        }

        /// <summary>
        /// Checks if the workItem has all of the common keywords.  The common keyword may
        /// also be non-blank.
        /// </summary>
        /// <param name="document">the work item to check</param>
        /// <param name="keywordTypeIds">the list of Ids for the common keyword</param>
        /// <returns> a boolean for if they exist or not </returns>
        public static bool AreAllCommonKeywordsPresent(IWorkItem document, List<long> keywordTypeIds)
        {
            Guard.VerifyArgumentNotNull( document, "document" );
            Guard.VerifyArgumentNotNull( keywordTypeIds, "keywordTypeIds" );

            // this method could be written more efficiently, but we don't use it too often,
            // it's easy to read and efficiency should be adequate
            bool commonWordsPresent = false;
            // An empty ID list counts as all present. The list passed in is changed: matched IDs
            // are removed from it.
            if ( keywordTypeIds.Count > 0 )
            {
                ICoreObjectList<IKeyword> foundWords = ( ( IWorkItemWithKeywords )document ).Keywords;
                if ( foundWords != null )
                {
                    for ( int index = 0; index < foundWords.Count; index++ )
                    {
                        // Keyword and KeywordRecord should not be reference
                        // equatable through IKeyword, so this bit of casting is necessary
                        // for this functionality
                        Keyword guaranteedNonBlank = ( Keyword )foundWords[index];
                        if ( guaranteedNonBlank != null )
                        {
                            if ( !guaranteedNonBlank.IsBlank )
                            {
                                long kywdTypeId = guaranteedNonBlank.KeywordType.ID;
                                if ( keywordTypeIds.Contains( kywdTypeId ) )
                                {
                                    keywordTypeIds.Remove( kywdTypeId );

                                    if ( keywordTypeIds.Count == 0 )
                                    {
                                        commonWordsPresent = true;
                                        break;
                                    }//if (items in cmdIds == 0
                                }//if ( contansKeywordType )
                            }//if not blank
                        }//guarnteedNonbank != null
                    }//for foundwords
                }//if foundwords
            }
            else
            {
                commonWordsPresent = true;
            }

            return commonWordsPresent;
        }//AreAllCommonKeywordsPresent

        /// <summary> generic method for changing an object to a generic type (when they passed in an int instead of string) </summary>
        /// <param name="value">the object to change, or the mighty obj to be changed </param>
        /// <param name="result">the generic type instance(<T>) </param>
        /// <returns> true if changed </returns>
        public static bool TryChangeToType<T>( object value, out T result )
        {
            Guard.DoNotVerify( value );

            result = default( T );
            if ( value == null )
                return false;

            try
            {
                // Any conversion failure, including an overflow or an unsupported type, returns
                // false and leaves result at default(T).
                result = ( T )Convert.ChangeType( value, typeof( T ) );
            }
            catch { return false; }//just in case

            return true;

        }

        /// <summary>
        /// Returns the long version of bitfield if the flag is set
        /// This is useful for enum types that interpret each bit
        /// in a long as a different setting
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bitField"></param>
        /// <param name="mask"></param>
        /// <returns>bitfield that is masked with the current flag</returns>
        public static T GetMaskedFlag<T>(this long bitField, T mask) where T : struct, IConvertible
        {
            Guard.DoNotVerify(bitField);
            Guard.DoNotVerify(mask);

            // The mask is widened to a long and ANDed with bitField. For example, bitField 0b1010
            // with mask 0b0010 gives 0b0010 as T.
            long longPortion = mask.ToInt64( null );

            return (T)Enum.ToObject(typeof(T), (bitField & longPortion));
        }


        /// <summary>
        /// Convert general wildcards "*" and "?" to .NET Regular expressions versions
        /// </summary>
        /// <param name="testValue">The general wildcard string to translate</param>
        /// <returns>The .NET regular expression version of the wildcard string</returns>
        public static string ConvertToRegEx( string testValue)
        {
            Guard.DoNotVerify(testValue);

            StringBuilder regEx = new StringBuilder(testValue.Length);


            //Escape regular expression characters
            const string regexEscapeChars = @"(\.|\$|\^|\{|\[|\(|\||\)|\*|\+|\?|\\)"; 
            Regex escapeWrappers = new Regex(regexEscapeChars, RegexOptions.Singleline);
            // The capture group in the split pattern keeps each special character as its own
            // element. This lets "?" and "*" be mapped to wildcards while the other special
            // characters are escaped. For example, "a.b*" becomes "a\.b(.)*$".
            string[] foo = escapeWrappers.Split(testValue);
            foreach (string currentItem in foo)
            {
                if (currentItem.CompareTo("?") == 0)
                {
                    regEx.Append("(.)");
                }
                else if (currentItem.CompareTo("*") == 0)
                {
                    regEx.Append("(.)*");
                }
                else if ((currentItem.CompareTo(".") == 0) ||
                         (currentItem.CompareTo("$") == 0) ||
                         (currentItem.CompareTo("^") == 0) ||
                         (currentItem.CompareTo("{") == 0) ||
                         (currentItem.CompareTo("[") == 0) ||
                         (currentItem.CompareTo("(") == 0) ||
                         (currentItem.CompareTo("|") == 0) ||
                         (currentItem.CompareTo(")") == 0) ||
                         (currentItem.CompareTo("+") == 0) ||
                         (currentItem.CompareTo("\\") == 0))
                {
                    regEx.AppendFormat("\\{0}", currentItem);
                }
                else
                {
                    regEx.Append(currentItem);
                }

            }//foreach

            //Mark the end of the .NET regex entry
            regEx.Append("$");

            //The translated regex string
            return regEx.ToString();
        }//ConvertToRegEx

        /// <summary>
        /// Returns true if the value in the field is not Zero
        /// This is useful for enum types that interpret each bit
        /// in a long as a different setting
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="bitField">The field to test</param>
        /// <param name="flagValue">The flag to test</param>
        /// <returns>true if the bit is set</returns>
        public static bool IsFlagSet<T>(this long bitField, T flagValue) where T : struct, IConvertible
        {
            Guard.DoNotVerify(bitField);
            Guard.DoNotVerify(flagValue);
            return FlagUtility.IsFlagSet(bitField, flagValue.ToInt64(null));
        }

        /// <summary>Return the current thread principal as a WindowsIdentity</summary>
        public static WindowsIdentity CloneCurrentThreadPrincipal()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent(true);

            // This falls back to the thread principal when the process token is missing. A new
            // WindowsIdentity is built from the token, so the caller owns it and must dispose it.
            if ( identity == null || identity.Token == IntPtr.Zero)
            {
                if ( Thread.CurrentPrincipal != null )
                {
                    identity = Thread.CurrentPrincipal.Identity as WindowsIdentity;
                }
            }

            WindowsIdentity clonedIdentity = null;
            if ( identity != null && identity.Token != IntPtr.Zero )
            {
                clonedIdentity = new WindowsIdentity(identity.Token);
            }
            return clonedIdentity;
        }//CloneCurrentThreadPrincipal

        /// <summary>
        /// Return a new Object instance
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>The new instance with zero parameter constructor</returns>
        public static T CreateObject<T>() where T:new()
        {
            return new T();
        }

        /// <summary>
        /// Return the global window titles
        /// </summary>
        /// <param name="session">Current session</param>
        /// <returns>An element contain each of 4 titles</returns>
        public static Element GetGlobalWindowTitles(ISession session)
        {
            Guard.DoNotVerify( session );
            var wfDa = new WFDataAccess( session.DataSourceName );

            Element titlesElm = new Element("Titles");

            foreach ( var item in wfDa.GetGlobalWindowTitles() )
            {
                WFWindowTitleEnum title = (WFWindowTitleEnum) item.windownum;
                switch (title)
                {
                    case WFWindowTitleEnum.LifeCycleTree:
                        titlesElm["LifeCycleTree"] = item.titlenum;
                        break;

                    case WFWindowTitleEnum.Inbox:
                        titlesElm["Inbox"] = item.titlenum;
                        break;

                    case WFWindowTitleEnum.RelatedItems:
                        titlesElm["RelatedItems"] = item.titlenum;
                        break;

                    case WFWindowTitleEnum.UserInteraction:
                        titlesElm["UserInteraction"] = item.titlenum;
                        break;
                }//switch(title)

            }//foreach globaltitle


            return titlesElm;
        }//GetGlobalWindowTitles


        /// <summary>
        /// Compare multiple keywords against the supplied value.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="keywordList">The list of keywords</param>
        /// <param name="oper">The operator</param>
        /// <param name="compareTo">The value to test</param>
        /// <param name="allowWildcards">Allow wildcards</param>
        /// <param name="currencyFmtID">Specify currency format ID, default is 0 for system wide default</param>
        /// <returns>true if test passed</returns>
        internal static bool CompareKeywords( ISession session, IEnumerable<IKeyword> keywordList, OperatorType oper, string compareTo, bool allowWildcards, long currencyFmtID, bool comparingAlphaAsDBValue = true )
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify( keywordList );
            Guard.DoNotVerify(compareTo);
            Guard.DoNotVerify(currencyFmtID);

            if (allowWildcards)
            {
                if (
                    ( oper == OperatorType.KeywordStartsWith ) || ( oper == OperatorType.KeywordNotStartsWith ) ||
                    ( oper == OperatorType.KeywordEndsWith ) || ( oper == OperatorType.KeywordNotEndsWith ) ||
                    ( oper == OperatorType.KeywordContains ) || ( oper == OperatorType.KeywordNotBlank ) ||
                    ( oper == OperatorType.KeywordIsBlank )
                    )
                {
                    throw new Exception("Operator " + oper + " is not supported with the allow wildcards option");
                }//if none of the ones allowed through
            }//if allow wildcards

            if ( ( oper == OperatorType.KeywordNotBlank || oper == OperatorType.KeywordIsBlank ))
            {
                // An empty or null-free empty list counts as blank. Each entry must be a Keyword
                // or the cast throws.
                var allItemsAreBlank = !keywordList.HasItems() || keywordList.All( o => ( ( Keyword )o ).IsBlank );

                if( oper == OperatorType.KeywordNotBlank )
                {
                    return !allItemsAreBlank;
                }
                else 
                {
                    return allItemsAreBlank;
                }
            }

            // The negated operators (NotStartsWith, NotEndsWith, IsNot) start true and stop at the
            // first keyword that makes them false. Every other operator starts false and stops at
            // the first match. With an empty list the loop never runs, so the result is this
            // starting value.
            bool retVal = oper == OperatorType.KeywordNotStartsWith || oper == OperatorType.KeywordNotEndsWith || oper == OperatorType.IsNot; 
            bool retTempVal = retVal;

            foreach (Keyword keyword in keywordList)
            {
                switch ( oper )
                {
                    case OperatorType.KeywordStartsWith:
                    case OperatorType.KeywordNotStartsWith:
                    case OperatorType.KeywordEndsWith:
                    case OperatorType.KeywordNotEndsWith:
                    case OperatorType.KeywordContains:
                        if( ( keyword.KeywordType.DataType != KeywordDataType.Alpha ) &&
                            ( keyword.KeywordType.DataType != KeywordDataType.Memo ) &&
                            ( keyword.KeywordType.DataType != KeywordDataType.HiLow ) &&
                            ( keyword.KeywordType.DataType != KeywordDataType.SystemUrl ) )
                        {
                            throw new Exception("Operator " + oper + " is not supported for non-alpha numeric keyword types");
                        }
                        string val = string.Empty;
                        if ( comparingAlphaAsDBValue )
                        {
                            val = keyword.GetValue<string>();
                        }
                        else
                        {
                            val = keyword.GetLocalizedString( ForceSecurityMask.Default );
                        }

                        StringComparison stringCompareType = ( keyword.KeywordType.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase );

                        switch ( oper )
                        {
                            case OperatorType.KeywordStartsWith:
                                if ( val.StartsWith( compareTo, stringCompareType ) )
                                {
                                    retTempVal = true;
                                }
                                break;
                            case OperatorType.KeywordNotStartsWith:
                                if ( val.StartsWith( compareTo, stringCompareType ) )
                                {
                                    retTempVal = false;
                                }
                                break;
                            case OperatorType.KeywordEndsWith:
                                if ( val.EndsWith( compareTo, stringCompareType ) )
                                {
                                    retTempVal = true;
                                }
                                break;
                            case OperatorType.KeywordNotEndsWith:
                                if ( val.EndsWith( compareTo, stringCompareType ) )
                                {
                                    retTempVal = false;
                                }
                                break;
                            case OperatorType.KeywordContains:
                                if ( val.Contains( compareTo, stringCompareType ) )
                                {
                                    retTempVal = true;
                                }
                                break;
                        }
                        break;
                    default:
                        if ( CompareKeyword( session, keyword, oper, compareTo, allowWildcards, currencyFmtID, comparingAlphaAsDBValue ) )
                        {
                            retTempVal = true;
                        }
                        else
                        {
                            // In the default branch each keyword overwrites retTempVal, so IsNot
                            // ends up false as soon as one keyword fails.
                            retTempVal = false;
                        }
                        break;

                }//switch

                // A positive operator stops at the first keyword that passes (any-match). A
                // negated operator stops at the first keyword that fails (all-must-pass).
                if ((!retVal) & (retTempVal))
                {
                    break;
                }

                if (retVal && !retTempVal)
                {
                    break;
                }
            }

            return retTempVal;
        }


        /// <summary>
        /// Compare the supplied keyword with the value using the operator that was specified
        /// </summary>
        /// <param name="session"></param>
        /// <param name="keyword"></param>
        /// <param name="oper"></param>
        /// <param name="compareTo"></param>
        /// <param name="allowWildcards"></param>
        /// <param name="currencyFmtID">Specify currency format ID, default is 0 for system wide default</param>
        /// <returns></returns>
        internal static bool CompareKeyword(ISession session, Keyword keyword, OperatorType oper, string compareTo, bool allowWildcards, long currencyFmtID, bool comparingAlphaAsDBValue = true )
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(keyword);
            Guard.DoNotVerify(compareTo);
            Guard.DoNotVerify(currencyFmtID);

            bool retval = false;

            // A blank keyword fails every operator here, including IsNot.
            if ( keyword.IsBlank )
            {
                return retval;
            }

            switch ( keyword.KeywordType.DataType )
            {
                case KeywordDataType.Alpha:
                case KeywordDataType.HiLow:
                case KeywordDataType.Memo:
                case KeywordDataType.SystemUrl:
                    retval = CompareAlphaKeyword( session, keyword, oper, compareTo, allowWildcards, comparingAlphaAsDBValue );
                    break;
                case KeywordDataType.Numeric:
                    try
                    {
                        decimal right = decimal.Parse( compareTo );
                        retval = CompareNumericKeyword( session, keyword, oper, right );
                    }
                    catch ( Exception ex )
                    {
                        // A parse failure does not propagate. Is and IsNot fall back to comparing
                        // raw strings, and every other operator yields false.
                        retval = ComparisonParseFailedHelper( session, ex, keyword.RawValue.ToString(), compareTo, oper, allowWildcards, comparingAlphaAsDBValue );
                    }
                    break;
                case KeywordDataType.LargeNumeric:
                    try
                    {
                        decimal right = decimal.Parse( compareTo );
                        retval = CompareLargeNumericKeyword( session, keyword, oper, right );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, keyword.RawValue.ToString(), compareTo, oper, allowWildcards, comparingAlphaAsDBValue );
                    }
                    break;
                case KeywordDataType.Currency:
                case KeywordDataType.Monetary:
                    try
                    {
                        // Currency and Monetary values parse with the invariant culture, while the
                        // Numeric and LargeNumeric branches parse with the current culture.
                        decimal right = decimal.Parse( compareTo, NumberStyles.Number, CultureInfo.InvariantCulture );
                        retval = CompareCurrencyKeyword( session, keyword, oper, right, currencyFmtID );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, keyword.RawValue.ToString(), compareTo, oper, allowWildcards, comparingAlphaAsDBValue );
                    }
                    break;
                case KeywordDataType.FloatingPoint:
                    try
                    {
                        // should allow float input to FLOAT keyword
                        // but shouldn't shoot for a double if the value is a decimal,
                        double right;
                        decimal decResult;
                        // The value is parsed as a decimal first and then converted to double.
                        // Only input that a decimal cannot hold, such as exponent forms beyond its
                        // range, falls back to double.Parse.
                        if ( decimal.TryParse( compareTo, out decResult ) )
                        {
                            right = Convert.ToDouble( decResult );
                        }
                        else
                        {
                            right = double.Parse( compareTo );
                        }

                        retval = CompareDoubleKeyword( session, keyword, oper, right );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, keyword.RawValue.ToString(), compareTo, oper, allowWildcards, comparingAlphaAsDBValue );
                    }
                    break;
                case KeywordDataType.Date:
                    {
                        DateTime right;
                        // Parsing uses the invariant culture. If compareTo does not parse as a
                        // date, the result stays false and no exception is raised.
                        if ( !DateTime.TryParse( compareTo, CultureInfo.InvariantCulture, DateTimeStyles.None, out right ) )
                            break;
                            
                        // For Date keywords, the time part of compareTo is dropped, so "2020-01-01
                        // 15:00" compares as midnight of that day.
                        DateTime shorterRight = new DateTime( right.Year, right.Month, right.Day );
                        retval = CompareDateTimeKeyword( session, keyword, oper, shorterRight );

                    }
                    break;
                case KeywordDataType.DateTime:
                    {
                        DateTime right;
                        if ( !DateTime.TryParse( compareTo, CultureInfo.InvariantCulture, DateTimeStyles.None, out right ) )
                            break;
                        
                        retval = CompareDateTimeKeyword( session, keyword, oper, right );
                    }
                    break;
                default:
                    throw new NotSupportedException(String.Format("Unsupported keyword data type {0}", keyword.KeywordType));
            }

            return retval;
        }

        /// <summary>
        /// </summary>
        /// <param name="session"></param>
        /// <param name="leftKeyword"></param>
        /// <param name="oper"></param>
        /// <param name="rightKeyword"></param>
        /// <param name="allowWildcards"></param>
        /// <returns></returns>
        internal static bool CompareKeyword(ISession session, Keyword leftKeyword, OperatorType oper, Keyword rightKeyword, bool allowWildcards)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(leftKeyword);
            Guard.DoNotVerify(rightKeyword);

            if (allowWildcards)
            {
                if (oper == OperatorType.KeywordStartsWith ||
                    oper == OperatorType.KeywordNotStartsWith ||
                    oper == OperatorType.KeywordEndsWith ||
                    oper == OperatorType.KeywordNotEndsWith ||
                    oper == OperatorType.KeywordContains ||
                    oper == OperatorType.KeywordNotBlank ||
                    oper == OperatorType.KeywordIsBlank)
                {
                    throw new Exception("Operator " + oper + " is not supported with the allow wildcards option");
                } // if none of the ones allowed through
            } // if allow wildcards

            if ( ( oper == OperatorType.KeywordNotBlank || oper == OperatorType.KeywordIsBlank ) )
            {
                var isBlank = leftKeyword.IsBlank;

                if ( oper == OperatorType.KeywordNotBlank )
                {
                    return !isBlank;
                }
                else
                {
                    return isBlank;
                }
            }

            var retval = false;

            // A blank keyword on either side gives false for every operator other than the blank
            // tests.
            if (rightKeyword.IsBlank || leftKeyword.IsBlank)
            {
                return retval;
            }

            if ( oper == OperatorType.KeywordStartsWith ||
                 oper == OperatorType.KeywordNotStartsWith ||
                 oper == OperatorType.KeywordEndsWith ||
                 oper == OperatorType.KeywordNotEndsWith ||
                 oper == OperatorType.KeywordContains )
            {
                if( ( leftKeyword.KeywordType.DataType != KeywordDataType.Alpha) &&
                    ( leftKeyword.KeywordType.DataType != KeywordDataType.Memo) &&
                    ( leftKeyword.KeywordType.DataType != KeywordDataType.HiLow) &&
                    ( leftKeyword.KeywordType.DataType != KeywordDataType.SystemUrl))
                {
                    throw new Exception("Operator " + oper + " is not supported for non-alpha numeric keyword types");
                }
                else if( ( rightKeyword.KeywordType.DataType != KeywordDataType.Alpha) &&
                         ( rightKeyword.KeywordType.DataType != KeywordDataType.Memo) &&
                         ( rightKeyword.KeywordType.DataType != KeywordDataType.HiLow) &&
                         ( rightKeyword.KeywordType.DataType != KeywordDataType.SystemUrl))
                {
                    throw new Exception("Operator " + oper + " is not supported for non-alpha numeric keyword types");
                }

                var val = leftKeyword.GetValue<string>();
                var compareTo = rightKeyword.GetValue<string>();
                var stringCompareType = leftKeyword.KeywordType.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

                switch (oper)
                {
                    case OperatorType.KeywordStartsWith:
                    case OperatorType.KeywordNotStartsWith:
                        if (val.StartsWith(compareTo, stringCompareType))
                        {
                            retval = true;
                        }
                        if (oper == OperatorType.KeywordNotStartsWith)
                        {
                            retval = !retval;
                        }
                        break;

                    case OperatorType.KeywordEndsWith:
                    case OperatorType.KeywordNotEndsWith:
                        if (val.EndsWith(compareTo, stringCompareType))
                        {
                            retval = true;
                        }
                        if (oper == OperatorType.KeywordNotEndsWith)
                        {
                            retval = !retval;
                        }
                        break;

                    case OperatorType.KeywordContains:
                        if (val.Contains(compareTo, stringCompareType))
                        {
                            retval = true;
                        }
                        break;
                }
            }
            else
            {
                // The right keyword's value is converted to text and passed to the string
                // overload, which parses it again according to the left keyword's data type. Date
                // and DateTime values pass through DateTime.ToString in the current culture but
                // are reparsed with the invariant culture.
                switch ( rightKeyword.KeywordType.DataType )
                {
                    case KeywordDataType.Alpha:
                    case KeywordDataType.HiLow:
                    case KeywordDataType.Memo:
                    case KeywordDataType.SystemUrl:
                        var stringCompareTo = rightKeyword.GetValue<string>();
                        retval = CompareKeyword( session, leftKeyword, oper, stringCompareTo, allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.Numeric:
                        var compareTo = rightKeyword.GetValue<long>();
                        retval = CompareKeyword( session, leftKeyword, oper, compareTo.ToString(), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.LargeNumeric:
                        var largeCompareTo = rightKeyword.GetValue<decimal>();
                        retval = CompareKeyword( session, leftKeyword, oper, largeCompareTo.ToString(), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.Currency:
                    case KeywordDataType.Monetary:
                        var doubleCompareTo = rightKeyword.GetValue<decimal>();
                        // Written in the culture that the left keyword's branch parses with: the
                        // invariant culture for Currency and Monetary, the current culture otherwise.
                        var leftIsCurrency = leftKeyword.KeywordType.DataType == KeywordDataType.Currency || leftKeyword.KeywordType.DataType == KeywordDataType.Monetary;
                        retval = CompareKeyword( session, leftKeyword, oper, doubleCompareTo.ToString( leftIsCurrency ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture ), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.FloatingPoint:
                        var floatingPointCompareTo = rightKeyword.GetValue<double>();
                        retval = CompareKeyword( session, leftKeyword, oper, floatingPointCompareTo.ToString(), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.Date:
                        DateTime shorterRight = rightKeyword.GetValue<DateTime>();
                        retval = CompareKeyword( session, leftKeyword, oper, shorterRight.ToString(), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    case KeywordDataType.DateTime:
                        DateTime right = rightKeyword.GetValue<DateTime>();
                        retval = CompareKeyword( session, leftKeyword, oper, right.ToString(), allowWildcards, rightKeyword.CurrencyFormatID );
                        break;

                    default:
                        throw new NotSupportedException(String.Format("Unsupported keyword data type {0}", rightKeyword.KeywordType));
                }
            }

            return retval;
        }

        /// <summary>
        /// See if OnBase is in institutional mode.
        /// </summary>
        public static bool IsInstitutionalSystem(string dataSourceName)
        {
            Guard.DoNotVerify( dataSourceName );

            return SystemProperties.GetSystemProperties(dataSourceName).InstitutionLevel > InstitutionLevel.None;
        }


        /// <summary>
        /// Checks to see if a user is the system auto-fed user.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        internal static bool IsInstitutionalSuperUser(IUser user)
        {
            Guard.DoNotVerify( user );

			return ( (User)user ).Settings.InstitutionalSuperUser;
        }

        /// <summary>
        /// Tests if the supplied user can be an administrator in context of a Workflow Item 
        /// </summary>
        /// <param name="session">current session context</param>
        /// <param name="user">User to test</param>
        /// <returns>true if the user is a super user or has the server queue administration privilege</returns>
        public static bool IsAppServerAdministratorUser(ISession session, User user)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( user );

            // User ID 1 bypasses the privilege check. The privilege is read through the session,
            // so it is granted only when the user argument is the session's user.
            bool hasSecurity = (user.ID == 1);
            if (!hasSecurity)
                hasSecurity = user.ID == session.User.ID && User.AccessPermissions((Session)session, ClientPrivilege.SERVERADMIN_CREATE_QUEUE_ADMIN);
            return hasSecurity;

        }

        /// <summary>
        /// Parses the ElementList and uses keyword types from the document type
        /// to convert values from Strings (in non-InstitutionMode) or IDs to
        /// keyword records that are compatible with the keyword types on the
        /// document
        /// </summary>
        internal static KeywordRecordList GetKeywordRecordsFromElementList_WithSIKGConversion(ISession session, long documentTypeID, ElementList elementList, bool isLocalized)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( documentTypeID );
            Guard.DoNotVerify( elementList );

            var docType = DocumentType.FromID( session.DataSourceName, documentTypeID );
            Guard.VerifyArgumentNotNull( docType, "documentTypeID" );

            return GetKeywordRecordsFromElementList_WithSIKGConversion( session, docType, elementList, isLocalized );
        }

        /// <summary>
        /// Parses the ElementList and uses keyword types from either document or folder type
        /// to convert values from Strings (in non-InstitutionMode) or IDs to keyword records
        /// that are compatible with the keyword types on the item.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="documentType">either a document or folder type</param>
        /// <param name="elementList">element list from MergeFields methods</param>
        /// <returns></returns>
        internal static KeywordRecordList GetKeywordRecordsFromElementList_WithSIKGConversion(ISession session, IKeywordTypeContainer documentType, ElementList elementList, bool isLocalized)
        {
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( documentType );
			Guard.DoNotVerify( elementList );

            KeywordRecordTypeList keyRecordTypes = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName);
            Dictionary<long, KeywordRecord> newlyCreatedRecords = new Dictionary<long, KeywordRecord>();

            foreach (Element element in elementList)
            {
                long groupID = Convert.ToInt64(element["GroupID"]);
                long keyRecordNum = Convert.ToInt64(element["ID"]);
                ElementList elementListKeywordCollection = (ElementList)element["KeywordCollection"];

                // Only elements with group ID 0 are scanned. Keywords that belong to a
                // single-instance group are moved into one new record per group and removed from
                // the element, so GetKeywordRecordsFromElementList does not add them twice.
                if (groupID == 0)
                {
                    List<Element> removeElementList = new List<Element>();
                    foreach (Element subElement in elementListKeywordCollection)
                    {
                        long keywordTypeNum = Convert.ToInt64((subElement["TypeID"]));
                        string keywordTypeName = Convert.ToString((subElement["TypeName"])); // unused
                        string rawValue = Convert.ToString(subElement["Value"]);

                        CurrencyFormat currencyFormat = null;
                        // these element names are the result of the IDataParser interface implemented by the ImportFieldParser
                        if (subElement.ContainsProperty("currencyFormat"))
                        {
                            long currencyFormatID = Convert.ToInt64(subElement["currencyFormat"]);
                            
                            // Get by ICurrencyFormat and cast down to an actual CurrencyFormat
                            currencyFormat = (CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatID);
                        }

                        // This overwrites groupID with the matching single-instance group ID, or
                        // -1 when there is none.
                        if (IsKeywordTypeInSIKG(documentType, keywordTypeNum, out groupID))
                        {
                            KeywordRecord record;
                            if (!newlyCreatedRecords.TryGetValue(groupID, out record))
                            {
                                record = keyRecordTypes.Find(groupID).CreateKeywordRecord(session);
                                newlyCreatedRecords.Add(groupID, record);
                            }

                            KeywordType keyType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeNum);
                            
                            if (isLocalized)
                            {
                                record.SetKeywordLocalized(keyType, rawValue, currencyFormat);
                            }
                            else
                            {
                                SetNormalizedKeywordInKeywordRecord(session, record, keyType, rawValue, currencyFormat);
                            }

                            removeElementList.Add(subElement);
                        }
                    }//foreach (Element subElement in elementListKeywordCollection )

                    // Removal happens after the scan because changing the collection while
                    // enumerating it would break the foreach.
                    foreach (Element subElement in removeElementList)
                    {
                        elementListKeywordCollection.Remove(subElement);
                    }
                }//if (groupID==0)
            }//foreach (Element element in elementList )

            KeywordRecordList keyRecordListToReturn = GetKeywordRecordsFromElementList(session, elementList, isLocalized);
            foreach (KeywordRecord kr in newlyCreatedRecords.Values)
            {
                keyRecordListToReturn.Add(kr);
            }

            return keyRecordListToReturn;
        }

        /// <summary>
        /// Checks if sikg has keywordtype of a given document type 
        /// </summary>
        /// <param name="documentType">either a document or folder type</param>
        /// <param name="keywordTypeID"></param>
        /// <param name="groupID"></param>
        /// <returns>true if keywordtype is found in sikg</returns>
        internal static bool IsKeywordTypeInSIKG(IKeywordTypeContainer documentType, long keywordTypeID, out long groupID)
        {
			Guard.DoNotVerify( documentType );
			Guard.DoNotVerify( keywordTypeID );
            groupID = -1;
            // determine whether this goes into a single instance keyword group
            KeywordRecordTypeList keyRecordTypes = ((KeywordRecordTypeList)documentType.KeywordRecordTypes);
            // The first single-instance group that contains the keyword type wins.
            foreach (KeywordRecordType keyRecordType in keyRecordTypes)
            {
                if (keyRecordType.Type == KeywordStorageType.SingleInstance)
                {
                    foreach (KeywordType keyType in keyRecordType.KeywordTypes)
                    {
                        if (keyType.ID == keywordTypeID)
                        {
                            groupID = keyRecordType.ID;
                            return true;
                        }
                    }//foreach (KeywordType keyType in 
                }
            }//foreach (KeywordRecordType keyRecordType in keyRecordTypes)

            return false;
        }

        /// <summary>
        /// Converts a normalized string to the current keyword value and sets it on a  keyword record.
        /// </summary>
        private static bool SetNormalizedKeywordInKeywordRecord(ISession session, KeywordRecord keywordRecord, KeywordType keywordType, string normalizedValue, CurrencyFormat currencyFormat)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keywordType, "keywordType");
            Guard.VerifyArgumentNotNull(keywordRecord, "keywordRecord");
            Guard.DoNotVerify( normalizedValue );
            Guard.DoNotVerify( currencyFormat );

            Keyword keyword = KeywordType.CreateKeyword(session, keywordType);
            if ((keywordType.DataType == KeywordDataType.Currency) && (currencyFormat != null))
            {
                keyword.TrySetCurrencyFormat(currencyFormat);
            }

            keyword.SetNormalizedString(normalizedValue);
            return keywordRecord.SetKeyword(keyword);
        }

        /// <summary>
        /// The keyword records an element list from the MergeFields methods describes: one record
        /// per element, of the keyword record type its GroupID names (0 for standalone keywords),
        /// with the record number its ID holds. Each keyword of the element's KeywordCollection
        /// (TypeID, Value, optional currencyFormat) is read as localized or normalized text.
        /// </summary>
        private static KeywordRecordList GetKeywordRecordsFromElementList(ISession session, ElementList elementList, bool isLocalized)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(elementList, "elementList");

            KeywordRecordList keyRecordList = new KeywordRecordList();
            KeywordRecordTypeList keyRecordTypes = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName);
            KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName);
            foreach (Element element in elementList)
            {
                long groupID = Convert.ToInt64(element["GroupID"]);
                ElementList elementListKeywordCollection = (ElementList)element["KeywordCollection"];
                KeywordRecordType recordType = groupID > 0 ? keyRecordTypes.Find(groupID) : KeywordRecordType.StandaloneKeywordRecordType;
                // Elements of a group the data source does not know, or with no keywords left,
                // give no record.
                if (recordType == null || elementListKeywordCollection == null || elementListKeywordCollection.Count == 0)
                {
                    continue;
                }

                KeywordRecord record = recordType.CreateKeywordRecord(session);
                record.ID = Convert.ToInt64(element["ID"]);
                foreach (Element subElement in elementListKeywordCollection)
                {
                    KeywordType keyType = keywordTypes.Find(Convert.ToInt64(subElement["TypeID"]));
                    if (keyType == null)
                    {
                        continue;
                    }

                    string rawValue = Convert.ToString(subElement["Value"]);
                    CurrencyFormat currencyFormat = subElement.ContainsProperty("currencyFormat")
                        ? (CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(Convert.ToInt64(subElement["currencyFormat"]))
                        : null;
                    if (isLocalized)
                    {
                        record.SetKeywordLocalized(keyType, rawValue, currencyFormat);
                    }
                    else
                    {
                        SetNormalizedKeywordInKeywordRecord(session, record, keyType, rawValue, currencyFormat);
                    }
                }

                keyRecordList.Add(record);
            }

            return keyRecordList;
        }

        /// <summary>
        /// Converts a normalized string to the current keyword value and sets it on a  keyword record.
        /// </summary>
        private static bool AddNormalizedKeywordToKeywordRecord(ISession session, KeywordRecord keywordRecord, KeywordType keywordType, string normalizedValue, CurrencyFormat currencyFormat)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keywordType, "keywordType");
            Guard.VerifyArgumentNotNull(keywordRecord, "keywordRecord");
            Guard.DoNotVerify( normalizedValue );
            Guard.DoNotVerify( currencyFormat );

            Keyword keyword = KeywordType.CreateKeyword(session, keywordType);
            if ((keywordType.DataType == KeywordDataType.Currency) && (currencyFormat != null))
            {
                keyword.TrySetCurrencyFormat(currencyFormat);
            }

            keyword.SetNormalizedString(normalizedValue);
            return keywordRecord.AddKeyword(keyword);
        }

        /// <summary>
        /// Helper method to write to workflow type trace since most often including the session and
        /// type information is redundant with the use of debug level tracing
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="message">The message format</param>
        /// <param name="args">args for message</param>
        private static void Trace(ISession session, string message, params object[] args)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( message );
            Guard.DoNotVerify( args );

            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Debug, 1, message, args);
        }

        /// <summary>
        /// If one of the object types does not know how to get converted to a string than write some
        /// additional details to the trace
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="ex">The exception object</param>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="right">The right operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="allowWildcards">Allow wildcards</param>
        /// <param name="ignoreCase">Ignore case</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool ComparisonParseFailedHelper( ISession session, Exception ex, string left, string right, OperatorType oper, bool allowWildcards, bool ignoreCase )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( ex );
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            var result = false;

            // Each exception in the InnerException chain is written to the trace at debug level.
            while (ex != null)
            {
                Trace(session, "Evaluation failed with error message '{0}'", ex);
                ex = ex.InnerException;
            }

            // Only Is and IsNot fall back to comparing the raw strings; every other operator
            // returns false after a parse failure.
            if ((oper == OperatorType.Is) || (oper == OperatorType.IsNot))
            {
                Trace(session, "Evaluating '{0}' '{1}' '{2}' as alphanumeric's", left, oper, right);
				result = ComparePrimitiveObjects( session, left, right, oper, allowWildcards, ignoreCase );
            }

            return result;
        }

        /// <summary>
        /// Given two primitives, compare them using the operator
        /// </summary>
        internal static bool ComparePrimitiveObjects( ISession session, object left, object right, OperatorType oper, bool allowWildcards, bool ignoreCase )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );
            Guard.VerifyArgumentNotNull( session, "session" );

            if ( allowWildcards )
            {
                if ( ( oper == OperatorType.KeywordStartsWith ) || ( oper == OperatorType.KeywordNotStartsWith ) ||
                    ( oper == OperatorType.KeywordEndsWith ) || ( oper == OperatorType.KeywordNotEndsWith ) ||
                    ( oper == OperatorType.KeywordContains ) || ( oper == OperatorType.KeywordNotBlank ) ||
                    ( oper == OperatorType.KeywordIsBlank ) )
                {
                    throw new Exception( "Operator " + oper + " is not supported with the allow wildcards option" );
                }//if none of the ones allowed through
            }//if allow wildcards

            if ( ( oper == OperatorType.KeywordNotBlank || oper == OperatorType.KeywordIsBlank ) )
            {
                var isBlank = IsBlankObject( left );

                if ( oper == OperatorType.KeywordNotBlank )
                {
                    return !isBlank;
                }
                else
                {
                    return isBlank;
                }
            }

            // Apart from the blank tests, a null on either side returns false for every operator.
            if ( left == null || right == null )
                return false;

            bool retval = false;

            if ( ( oper == OperatorType.KeywordStartsWith ) ||
                ( oper == OperatorType.KeywordNotStartsWith ) ||
                ( oper == OperatorType.KeywordEndsWith ) ||
                ( oper == OperatorType.KeywordNotEndsWith ) ||
                ( oper == OperatorType.KeywordContains ) )
            {
                if ( !( left is string ) || !( right is string ) )
                {
                    throw new InvalidOperationException
                    (
                        "Operator " + oper + " is not supported for non string data type"
                    );
                }
                else
                {
                    string leftStr = ( string )left;
                    string rightStr = ( string )right;

                    StringComparison sct = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

                    switch ( oper )
                    {
                        case OperatorType.KeywordStartsWith:
                        case OperatorType.KeywordNotStartsWith:
                            if ( leftStr.StartsWith( rightStr, sct ) )
                            {
                                retval = true;
                            }
                            if ( oper == OperatorType.KeywordNotStartsWith )
                            {
                                retval = !retval;
                            }
                            break;
                        case OperatorType.KeywordEndsWith:
                        case OperatorType.KeywordNotEndsWith:
                            if ( leftStr.EndsWith( rightStr, sct ) )
                            {
                                retval = true;
                            }
                            if ( oper == OperatorType.KeywordNotEndsWith )
                            {
                                retval = !retval;
                            }
                            break;
                        case OperatorType.KeywordContains:
                            if ( leftStr.Contains( rightStr, sct ) ) // string.Contains is a custom extension method
                            {
                                retval = true;
                            }
                            break;
                    }
                }
            }
            else if ( ( left is string ) || ( left is Char ) )
            {
                string l = left.ToString();

                if ( ( right is string ) || ( right is Char ) )
                {
                    string r = right.ToString();

                    // compare two strings
                    retval = CompareStringValues( l, oper, r, ignoreCase, ( ( left is Char ) || ( right is Char ) ) ? false : allowWildcards );
                }
                else if ( IsUnsignedIntegerObject( right ) )
                {
                    try
                    {
                        // left ( unsigned integer ) <op> right ( alphanumeric)
                        ulong leftUINT = ulong.Parse( l );
                        ulong rightUINT = Convert.ToUInt64( right );

                        retval = CompareUnsignedIntegerValues( leftUINT, oper, rightUINT );
                    }
                    catch ( Exception ex )
					{
						retval = ComparisonParseFailedHelper( session, ex, l, right.ToString(), oper, allowWildcards, ignoreCase );
					}
                }
                else if ( IsSignedIntegerObject( right ) )
                {
                    try
                    {
                        // left ( signed integer ) <op> right ( alphanumeric)
                        decimal leftSINT = decimal.Parse( l );
                        decimal rightSINT = Convert.ToDecimal( right );

                        retval = CompareDecimalValues( leftSINT, oper, rightSINT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, l, right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( IsFloatObject( right ) )
                {
                    try
                    {
                        // left ( float ) <op> right (alphanumeric)
                        double leftFLT = double.Parse( l );
                        double rightFLT = Convert.ToDouble( right );

                        retval = CompareFloatValues( leftFLT, oper, rightFLT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, l, right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( right is decimal )
                {
                    try
                    {
                        // left ( decimal ) <op> right (alphanumeric)
                        decimal leftDEC = decimal.Parse( l );
                        decimal rightDEC = Convert.ToDecimal( right );

                        retval = CompareDecimalValues( leftDEC, oper, rightDEC );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, l, right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( right is bool )
                {
                    bool leftBOL;
                    if ( bool.TryParse( l, out leftBOL ) )
                    {
                        // left ( bool ) <op> right (alphanumeric)
                        bool rightBOL = Convert.ToBoolean( right );

                        retval = CompareBooleanValues( leftBOL, oper, rightBOL );
                    }
                }
                else if ( right is DateTime )
                {
                    DateTime leftDT;
                    if ( DateTime.TryParse( l, out leftDT ) )
                    {
                        DateTime rightDT = Convert.ToDateTime( right );

                        retval = CompareDateTimeValues( leftDT, oper, rightDT );
                    }
                }
            }
            else if ( IsUnsignedIntegerObject( left ) )
            {
                ulong leftUINT = Convert.ToUInt64( left );

                try
                {
                    if ( ( right is string ) || ( right is Char ) )
                    {
                        string r = right.ToString();

                        // left ( unsigned integer )  <op>  right (alphanumeric)
                        ulong rightUINT = ulong.Parse( r );

                        retval = CompareUnsignedIntegerValues( leftUINT, oper, rightUINT );
                    }
                    else if ( IsUnsignedIntegerObject( right ) || IsSignedIntegerObject( right ) ||
                                IsFloatObject( right ) || ( right is decimal ) )
                    {
                        // left ( unsigned integer )  <op>  right ( unsigned integer, signed integer, float, or decimal)
                        ulong rightUINT = Convert.ToUInt64( right );

                        retval = CompareUnsignedIntegerValues( leftUINT, oper, rightUINT );
                    }
                }
                catch ( Exception ex )
                {
                    retval = ComparisonParseFailedHelper( session, ex, leftUINT.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                }
            }
            else if ( IsSignedIntegerObject( left ) )
            {
                if ( ( right is string ) || ( right is Char ) )
                {
                    try
                    {
                        // left ( signed integer )  <op>  right (alphanumeric)
                        decimal leftSINT = Convert.ToDecimal( left );
                        decimal rightSINT = decimal.Parse( right.ToString(), NumberStyles.Any );

                        retval = CompareDecimalValues( leftSINT, oper, rightSINT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( IsUnsignedIntegerObject( right ) || IsSignedIntegerObject( right ) ||
                            IsFloatObject( right ) || ( right is decimal ) )
                {
                    try
                    {
                        // left ( signed integer )  <op>  right ( unsigned integer, signed integer, float, or decimal)
                        decimal leftSINT = Convert.ToDecimal( left );
                        decimal rightSINT = Convert.ToDecimal( right );

                        retval = CompareDecimalValues( leftSINT, oper, rightSINT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
            }
            else if ( IsFloatObject( left ) )
            {
                double leftFLT = Convert.ToDouble( left );

                if ( ( right is string ) || ( right is Char ) )
                {
                    try
                    {
                        // left ( float ) <op> right(alphanumeric)
                        double rightFLT = double.Parse( right.ToString() );

                        retval = CompareFloatValues( leftFLT, oper, rightFLT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( IsUnsignedIntegerObject( right ) || IsSignedIntegerObject( right ) ||
                            IsFloatObject( right ) || ( right is decimal ) )
                {
                    try
                    {
                        // left ( float ) <op> right ( unsigned integer, signed integer, float, or decimal)
                        double rightFLT = Convert.ToDouble( right );

                        retval = CompareFloatValues( leftFLT, oper, rightFLT );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
            }
            else if ( left is decimal )
            {
                decimal leftDEC = Convert.ToDecimal( left );

                if ( ( right is string ) || ( right is Char ) )
                {
                    try
                    {
                        // left ( decimal ) <op> right (alphanumeric)
                        decimal rightDEC = decimal.Parse( right.ToString() );

                        retval = CompareDecimalValues( leftDEC, oper, rightDEC );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
                else if ( IsUnsignedIntegerObject( right ) || IsSignedIntegerObject( right ) ||
                            IsFloatObject( right ) || ( right is decimal ) )
                {
                    try
                    {
                        // left ( decimal ) <op> right ( unsigned integer, signed integer, float, or decimal)
                        decimal rightDEC = Convert.ToDecimal( right );

                        retval = CompareDecimalValues( leftDEC, oper, rightDEC );
                    }
                    catch ( Exception ex )
                    {
                        retval = ComparisonParseFailedHelper( session, ex, left.ToString(), right.ToString(), oper, allowWildcards, ignoreCase );
                    }
                }
            }
            else if ( left is bool )
            {
                bool leftBOL = Convert.ToBoolean( left );

                if ( ( right is string ) || ( right is Char ) )
                {
                    bool rightBOL;
                    if ( bool.TryParse( right.ToString(), out rightBOL ) )
                    {
                        // left ( bool ) <op> right (alphanumeric)
                        retval = CompareBooleanValues( leftBOL, oper, rightBOL );
                    }
                }
                else if ( right is bool )
                {
                    // left ( bool ) <op> right ( bool )
                    bool rightBOL = Convert.ToBoolean( right );

                    retval = CompareBooleanValues( leftBOL, oper, rightBOL );
                }
            }
            else if ( left is DateTime )
            {
                DateTime leftDT = Convert.ToDateTime( left );

                if ( ( right is string ) || ( right is Char ) )
                {
                    DateTime rightDT;
                    if ( DateTime.TryParse( right.ToString(), out rightDT ) )
                    {
                        retval = CompareDateTimeValues( leftDT, oper, rightDT );
                    }
                }
                else if ( right is DateTime )
                {
                    // left ( DateTime ) <op> right ( DateTime )
                    DateTime rightDT = Convert.ToDateTime( right );

                    retval = CompareDateTimeValues( leftDT, oper, rightDT );
                }
            }

            return retval;
        }

        /// <summary>
        /// Tests if the first parameter is a blank string or null
        /// </summary>
        /// <param name="objVal">The instance to test</param>
        /// <returns>true if object is null or blank string, false otherwise</returns>
        private static bool IsBlankObject( object objVal )
        {
            Guard.DoNotVerify( objVal );

            bool blankObject = false;
            if ( objVal == null )
            {
                blankObject = true;
            }
            else if ( objVal is string )
            {
                blankObject = StringUtils.IsNullOrEmpty( ( string )objVal );
            }
            return blankObject;
        }

        /// <summary>
        /// Tests if the first parameter is an unsigned integer
        /// </summary>
        private static bool IsUnsignedIntegerObject( object objVal )
        {
            Guard.DoNotVerify( objVal );

            return ( ( objVal != null ) && ( ( objVal is Byte ) || ( objVal is UInt16 ) || ( objVal is UInt32 ) || ( objVal is UInt64 ) ) );
        }

        /// <summary>
        /// Tests if the first parameter is a signed integer
        /// </summary>
        private static bool IsSignedIntegerObject( object objVal )
        {
            Guard.DoNotVerify( objVal );

            return ( ( objVal != null ) && ( ( objVal is sbyte ) || ( objVal is Int16 ) || ( objVal is Int32 ) || ( objVal is Int64 ) ) );
        }

        /// <summary>
        /// Tests if the first parameter is a floating point (float or double)
        /// </summary>
        private static bool IsFloatObject( object objVal )
        {
            Guard.DoNotVerify( objVal );

            return ( ( objVal != null ) && ( ( objVal is Single ) || ( objVal is Double ) ) );
        }

        /// <summary>
        /// Check whether the workItem has the keyword type or not
        /// </summary>
        /// <param name="workItem">the document to check</param>
        /// <param name="keywordTypeID">the keyword type id to check</param>
        /// <returns>returns true if the doc has the keyword type</returns>
        internal static bool IsKeywordTypeOnDocument(IWorkItem workItem, long keywordTypeID)
        {
			Guard.DoNotVerify( workItem );
			Guard.DoNotVerify( keywordTypeID );

            if ( workItem is not IWorkItemWithKeywords itemWithKeywords )
            {
                return false;
            }

            return ( itemWithKeywords.KeywordTypes != null ) && ( itemWithKeywords.KeywordTypes.Find( keywordTypeID ) != null );
        }

        /// <summary>
        /// Check whether the document type has the keyword type or not
        /// </summary>
        /// <param name="documentType">the document type to check</param>
        /// <param name="keywordTypeID">the keyword type id to check</param>
        /// <returns>returns true if the doc has the keyword type</returns>
        internal static bool IsKeywordTypeOnDocumentType(IDocumentType documentType, long keywordTypeID)
        {
			Guard.DoNotVerify( documentType );
			Guard.DoNotVerify( keywordTypeID );
 	
			return ( documentType != null ) && ( documentType.KeywordTypes.Find( keywordTypeID ) != null );
        }

        /// <summary>
        /// Helper method to create an keyword record clone.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="keyRecords">document keyword record</param>
        /// <returns>clone keyword record list</returns>
        internal static KeywordRecordList DuplicateKeywordRecords(ISession session, ICoreObjectList<IKeywordRecord> keyRecords)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyRecords );

            return DuplicateKeywordRecords( session, new KeywordRecordList( keyRecords.Cast<KeywordRecord>() ) );
        }

        /// <summary>
        /// Helper method to create an Keyword record clone.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="keyRecords">document keyword record</param>
        /// <returns>clone keyword record list</returns>
        internal static KeywordRecordList DuplicateKeywordRecords(ISession session, KeywordRecordList keyRecords)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyRecords );

            KeywordRecordList tmpKeyRecords = new KeywordRecordList();
            foreach (KeywordRecord keyRecord in keyRecords)
            {
                KeywordRecord tmpKeyRecord = null;

                int keyCount = keyRecord.Keywords.Count;
                if (keyCount > 0)
                {
                    tmpKeyRecord = KeywordRecordType.CreateKeywordRecord(keyRecord.KeywordRecordType, session);
                    for (int nIndex = 0; nIndex < keyCount; ++nIndex)
                    {
                        Keyword clonedKeyword = (Keyword)keyRecord.Keywords[nIndex].Clone();
                        // Retained records append each keyword, while single- and multi-instance
                        // records set it by type. Records with no keywords are dropped from the
                        // copy.
                        switch (tmpKeyRecord.Type)
                        {
                            case KeywordStorageType.Retained:
                                tmpKeyRecord.AddKeyword(clonedKeyword);
                                break;
                            case KeywordStorageType.SingleInstance:
                            case KeywordStorageType.MultiInstance:
                                tmpKeyRecord.SetKeyword(clonedKeyword);
                                break;
                        }//switch (keyRecord.Type)
                    }//for (int n
                }//if (keyCount
                if (tmpKeyRecord != null)
                    tmpKeyRecords.Add(tmpKeyRecord);
            }//foreach
            return tmpKeyRecords;
        }//DuplicateKeywordRecords

        /// <summary>
        /// Loads the document's xml page into a readable xml stream and returns out 
        /// the xml document, xmlnamespace resolver, Filetype, and format id of the 
        /// xml document as well as a success marker
        /// </summary>
		/// <param name="session"></param>
		/// <param name="document"></param>
		/// <param name="xmlDoc"></param>
		/// <param name="xmlnsManager"></param>
		/// <param name="xmlFileType"></param>
		/// <param name="xmlformatID"></param>
		/// <returns></returns>
        internal static bool LoadDocumentIntoXmlParser(ISession session, IDocument document, out XmlDocument xmlDoc, out XmlNamespaceManager xmlnsManager, out FileType xmlFileType, out long xmlformatID)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( document );

            xmlDoc = null;
            xmlnsManager = null;
            xmlFileType = null;
            xmlformatID = -1;

            Rendition docRendition = getXmlRendition(session, (Document) document);

            // Only the first page is loaded. When there is no XML rendition or no page, false is
            // returned and the out values keep their defaults, with the format ID at -1.
            if ((docRendition != null) && (docRendition.Pages.Count > 0))
            {
                WFDataAccess dataAccess = new WFDataAccess(session.DataSourceName);
                xmldocument xmlDocRecord = dataAccess.GetXmlDocument(docRendition.DocumentID, docRendition.RevisionID);

                if (xmlDocRecord != null)
                {
                    xmlformatID = xmlDocRecord.xmlformatnum;
                }

                xmlFileType = docRendition.FileType;

                using (Stream stream = global::Meldanix.Core.PlatterManagement.Factory.GetRetrieval( (Session)session ).GetStream( docRendition.Pages[0] ))
                {
                    xmlDoc = new XmlDocument();
                    // Clearing XmlResolver stops external entities and DTDs from being fetched
                    // while the document loads.
                    xmlDoc.XmlResolver = null;
                    SecureXmlDocument.SecureLoad( xmlDoc, stream );
                }
            }

            if (xmlDoc != null)
            {
                // add any namespaces needed by the xmldocument to the xmlnsmanager
                Dictionary<string, string> namespaceDictionary = getNamespacesForXmlDocument(session, docRendition);

                if ( namespaceDictionary != null && namespaceDictionary.Count > 0 )
                {
                    // xmlnsManager stays null when there are no namespaces, so callers must handle
                    // null even when true is returned.
                    xmlnsManager = new XmlNamespaceManager( xmlDoc.NameTable );
                    foreach ( string uri in namespaceDictionary.Keys )
                    {
                        xmlnsManager.AddNamespace( uri, namespaceDictionary[uri] );
                    }
                }
            }
            return (xmlDoc != null);
        }

        /// <summary>
        /// lookup a document rendition that is xml forms
        /// </summary>      
		/// <param name="session"></param>
		/// <param name="document"></param>
		/// <returns></returns>
        internal static Rendition getXmlRendition(ISession session, Document document)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( document );

            RenditionList renditions = new RenditionList();
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RetrieveDoc))
            {
                renditions = document.LatestRevision.Renditions;
            }

            // try to find an Xml Rendition
            Rendition docRendition = renditions.GetByFileType((long)FileTypes.XmlFormsV5);

            if (docRendition == null)
            {
                docRendition = renditions.GetByFileType((long)FileTypes.XdpOnlyFile);
            }
            return docRendition;
        }

        /// <summary>
        /// Reads in all namespaces for the xml rendition
        /// </summary>
		/// <param name="session"></param>
		/// <param name="rendition"></param>
		/// <returns></returns>
        internal static Dictionary<string, string> getNamespacesForXmlDocument(ISession session, Rendition rendition)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( rendition );

            WFDataAccess dataAccess = new WFDataAccess(session.DataSourceName);
            Dictionary<string, string> namespaceDictionary = null;
            if (rendition.FileType.FileTypeID == FileTypes.XdpOnlyFile)
            {
                namespaceDictionary = dataAccess.GetNamespacesForXdpDocument(rendition.Document);
            }
            else
            {
                namespaceDictionary = dataAccess.GetNamespacesForXmlDocument(rendition.Document.ID);
            }
            return namespaceDictionary;
        }

        /// <summary>
        /// replaces the &lt;DOCUMENTNUM&gt; tag that can be used to replace the document number in an xml document 
        /// path to the form as a default value
        /// if we didn't do this then we'd have a different forms path for each document, griping up the xml forms cache
        /// </summary>
		/// <param name="document"></param>
		/// <param name="stream"></param>
		/// <param name="encoding"></param>
		/// <returns></returns>
		internal static Stream ReplaceDocumentNumTag( Document document, Stream stream, Encoding encoding )
        {
            Guard.DoNotVerify( document );
            Guard.DoNotVerify( stream );
            Guard.DoNotVerify( encoding );

			long documentNum = document.ID;
			string xmlDocStr = new StreamReader(stream, encoding, true).ReadToEnd();  
			// The escaped form is replaced first because the plain replacement would otherwise
			// match inside "&lt;<DOCUMENTNUM>&gt;" and leave stray "&lt;" and "&gt;".
			xmlDocStr = xmlDocStr.Replace("&lt;<DOCUMENTNUM>&gt;", documentNum.ToString());
			xmlDocStr = xmlDocStr.Replace("<<DOCUMENTNUM>>", documentNum.ToString());
			encoding.GetBytes(xmlDocStr);

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = false;
			settings.Encoding = encoding;
			settings.OmitXmlDeclaration = true;

			MemoryStream outputStream = new MemoryStream();

			using (XmlWriter writer = XmlWriter.Create(outputStream, settings))
			{
				writer.WriteRaw(xmlDocStr);
			}

			// The stream is rewound so callers read from the start; the caller owns it and must
			// dispose it.
			outputStream.Seek(0, SeekOrigin.Begin);
			return outputStream;
        }

        /// <summary>
        /// Helper method to create keyword by its value of a basic keyword type, like Alphanumeric.
        /// Don't use this method to create a keyword like CrossRef
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="keyTypeID">key type number</param>
        /// <param name="keyValue">value of the keyword, could be empty or null</param>
        /// <returns>keyword</returns>
        internal static Keyword CreateKeywordFromValue(ISession session, long keyTypeID, string keyValue)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyTypeID );
            Guard.DoNotVerify( keyValue );

            KeywordType keyType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keyTypeID);
            Keyword keyword = KeywordType.CreateKeyword(session, keyType);
            keyword.SetNormalizedString(keyValue);
            return keyword;
        }

        /// <summary>
        /// Archives a stream as document of docType (which should be SYS - ConfigurationReports)
        /// </summary>
        public static long ArchiveStreamToSYSConfigurationReports( ISession session, string fileExtension, FileType fileType, Stream stream, string description )
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( fileExtension );
            Guard.DoNotVerify( fileType );
            Guard.DoNotVerify( stream );
            Guard.DoNotVerify( description );

            DocumentType docType =  DocumentType.GetSystemDocumentType( session.DataSourceName, SystemDocumentTypes.SYS_ConfigurationReports );

            DocumentStorageProperties storeDocProp = new DocumentStorageProperties();
            storeDocProp.DocumentProperties.DocumentType = docType;	
            if (fileType == null)
                fileType = docType.FileType;

            storeDocProp.SystemProperties.FileType = fileType;
            KeywordType keyType = KeywordType.GetSystemKeywordType( session.DataSourceName, SystemKeywordTypes.Description );
            Guard.VerifyArgumentNotNull( keyType, "Description KeywordType" );
            Keyword keyword = keyType.CreateKeyword(session) ;
            keyword.SetValue<string>( description ); 
            storeDocProp.KeywordProperties.Keywords = new KeywordList();
            storeDocProp.KeywordProperties.Keywords.Add( keyword );

            Document document;
            using ( PageData pData = new PageData( stream, fileExtension ) )
            {
                document = new StorageProvider( (Session)session ).StoreNewDocument( pData, storeDocProp );
            }

            return document.ID;
        }

        /// <summary>
        /// Stores a document in the database
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="docTypeID">Document type of the document to archive</param>
        /// <param name="fileExtension">File extension of the document</param>
        /// <param name="fileType">File type of the document</param>
        /// <param name="stream">File of the document</param>
        /// <param name="description">Description value if applicable to the destination doc type</param>
        /// <returns>Document ID</returns>
        public static long ArchiveStream(ISession session, long docTypeID, string fileExtension, FileType fileType, Stream stream, string description)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( docTypeID );
            Guard.DoNotVerify( fileExtension );
            Guard.DoNotVerify( fileType );
            Guard.DoNotVerify( stream );
            Guard.DoNotVerify( description );

            DocumentType docType = DocumentType.FromID((Session)session, docTypeID);

            if (fileType == null)
                fileType = docType.FileType;

            Document document;
            DocumentStorageProperties storeDocProp = new DocumentStorageProperties();
            storeDocProp.DocumentProperties.DocumentType = docType;
            storeDocProp.SystemProperties.FileType = fileType;
            //Short circuit time consuming calls to the database for document types that do not have the Description
            //field, avoids needlessly checking if the keyword type is on the document.
            if ( docType.KeywordTypes.ContainsID( ( long )SystemKeywordTypes.Description ) )
            {
                //The very few items that do have the Description value will run this code AS LONG AS the description has data that
                //will be used to set - otherwise there is no reason to even bother trying to set a blank description
                if ( !string.IsNullOrWhiteSpace( description ) )
                {
                    Keyword key = KeywordType.GetSystemKeywordType( session.DataSourceName, SystemKeywordTypes.Description ).CreateKeyword( session );
                    key.SetValue<string>( description );
                    storeDocProp.KeywordProperties.Keywords = new KeywordList();
                    storeDocProp.KeywordProperties.Keywords.Add( key );
                }
            }
            using ( PageData pData = new PageData( stream, fileExtension ) )
            {
                document = new StorageProvider( (Session)session ).StoreNewDocument( pData, storeDocProp );
            }
            storeDocProp.DocumentProperties.StorageType = StorageType.Native;
            return document.ID;
        }

        /// <summary>
        /// GetInstitutionIDForUser- helps setting keyword with the right user info/value
        /// </summary>
        public static long GetInstitutionIDForUser(ISession session, IUser user, long defaultInstitutionID)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( user );
            Guard.DoNotVerify( defaultInstitutionID );

            long institutionID = 0;
            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel > InstitutionLevel.None)
            {
                if (CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(user.ID).IsSuperUser)
                {
                    // this is a super user (i.e. an administrator ); so do not set
                    // the institution field so the search will find all queue items
                    institutionID = defaultInstitutionID;
                }
                else
                {
                    institutionID = ((User)user).InstitutionID;
                }
            }
            return institutionID;
        }

        /// <summary>
        /// Called from "To-Do List" to add a filter to the document query
        /// </summary>
        /// <param name="session">current session </param>
        /// <param name="documentQuery">query that we will add the filter keywords to</param>
        /// <param name="filterID">filter ID to be used in query</param>
        /// <param name="filterPostData">post data containing the keyword selections</param>
        /// <returns>True if HTML keyword form was filled out successfully, false if error.</returns>
        internal static bool AddFilterToDocumentQuery(ISession session, DocumentQuery documentQuery, long filterID, PostData filterPostData)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( documentQuery );
            Guard.DoNotVerify( filterID );
            Guard.DoNotVerify( filterPostData );
            
            CustomQuery filter = CustomQuery.GetCustomQueries(session.DataSourceName).Find(filterID);
            if (filter == null)
            {
                throw new Exception(string.Format("Invalid filter ID: {0}", filterID));
            }

            // add the filter to the document query
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                documentQuery.AddWorkFlowFilter(filter);
            }

            bool useOrForDuplicates = filter.UseOrForDuplicates;
            FormResult result = HTMLServices.AddPostDataKeywordsToQuery
                (
                    (Session)session,
                    filterPostData,
                    documentQuery,
                    useOrForDuplicates,
                    false,
                    false,
                    filter
                );
            // An empty post means only the filter itself applies, so it counts as success even
            // when the form step does not succeed.
            return filterPostData.IsEmpty || result == FormResult.Success;
        }

        /// <summary>
        /// Reads query keywords to be displayed by work surface status pane
        /// </summary>
		/// <param name="documentQuery"></param>
		/// <returns></returns>
		internal static string GenerateFilterStatusPaneText(DocumentQuery documentQuery)
        {
            Guard.DoNotVerify( documentQuery );

            if (documentQuery.HasCustomFilter)
            {
                // display filter with keyword and value
                StringBuilder statusPaneText = new StringBuilder(64);
                foreach (QueryKeyword queryKeyword in documentQuery.QueryKeywords)
                {
                    statusPaneText.Append(queryKeyword.Keyword.KeywordType.Name);

                    KeywordOperator oper = queryKeyword.Operator;
                    switch (oper)
                    {
                        case KeywordOperator.Equal:
                        case KeywordOperator.Blank:
                            statusPaneText.Append("=");
                            break;
                        case KeywordOperator.Less:
                            statusPaneText.Append("<");
                            break;
                        case KeywordOperator.Greater:
                            statusPaneText.Append(">");
                            break;
                        case KeywordOperator.LessOrEqual:
                            statusPaneText.Append("<=");
                            break;
                        case KeywordOperator.GreaterOrEqual:
                            statusPaneText.Append(">=");
                            break;
                        case KeywordOperator.NotEqual:
                            statusPaneText.Append("<>");
                            break;
                        default:
                            statusPaneText.Append("?");
                            break;
                    }

                    statusPaneText.Append(queryKeyword.Keyword.GetLocalizedString());
                }

                return statusPaneText.ToString();
            }
            else
            {
                // display "all" for work filter
                return Strings.GetString("STR_RC_NOFILTER");
            }
        }

        /// <summary>
        /// Returns true if a filter type requires HTML form 
        /// </summary>
		/// <param name="filter"></param>
		/// <returns></returns>
		internal static bool IsHtmlFilter(ICustomQuery filter)
        {
            Guard.VerifyArgumentNotNull( filter, "filter" );

            return
                (filter.Type == CustomQueryType.KeywordSearchFormHTML) ||
                (filter.Type == CustomQueryType.KeywordSearchFormHTMLStatic) ||
                (filter.Type == CustomQueryType.KeywordSearchFormXMLHTML);
        }

        /// <summary>
        /// Gets the keyword form html for the custom query
        /// </summary>
		/// <param name="session"></param>
		/// <param name="filter"></param>
		/// <param name="filterPostData"></param>
		/// <returns></returns>
		internal static string GetHtmlForFilter
        (
            ISession session,
            ICustomQuery filter,
            PostData filterPostData = null
        )
        {
            Guard.DoNotVerify( session );
            Guard.VerifyArgumentNotNull( filter, "filter" );
            Guard.DoNotVerify( filterPostData );

            if ( !IsHtmlFilter( filter ) )
            {
                return string.Empty;
            }

            DateTime? defaultDateRangeStart = ( ( CustomQuery )filter ).GetDefaultDateRangeStart();
            DateTime? defaultDateRangeEnd = ( ( CustomQuery )filter ).GetDefaultDateRangeEnd();

            if ( defaultDateRangeStart.HasValue )
            {
                if ( filterPostData == null )
                {
                    filterPostData = new PostData();
                }
                // Defaults are added only when the caller did not post a value, so user input
                // wins.
                if ( !filterPostData.ContainsName( "OBFromDate" ) )
                {
                    filterPostData.Add( "OBFromDate", defaultDateRangeStart.Value.ToString() );
                }
            }
            if ( defaultDateRangeEnd.HasValue )
            {
                if ( filterPostData == null )
                {
                    filterPostData = new PostData();
                }
                if ( !filterPostData.ContainsName( "OBToDate" ) )
                {
                    filterPostData.Add( "OBToDate", defaultDateRangeEnd.Value.ToString() );
                }
            }

            Encoding encoding = Encoding.UTF8;
            using ( PageData formHTMLRendition = HtmlFormRenderer.RenderHtmlCustomQueryFromPostData
            (
                ( Session )session,
                ( CustomQuery )filter,
                filterPostData,
                encoding
            ) )
            {
                return encoding.GetString( StreamUtils.CopyStreamToByteArray( formHTMLRendition.Stream ) );
            }
        }

        /// <summary>
        /// Converts a single-element array into a non-array.
        /// This is used for BPM processing where a single element array is equal to the element alone
        /// and we need to do specific checks for datatypes or numbers of elements.
        /// </summary>
        /// <param name="value">value to check</param>
        /// <returns>non-array value if instance is a single-element array, else value</returns>
        internal static object ConvertToNonArray(object value)
        {
            Guard.DoNotVerify( value );

            if (value != null)
            {
                if (!value.GetType().IsArray)
                {
                    return value;
                }

                Array arrayValue = (Array)value;
                // An empty array returns null. For larger arrays only the first element is
                // returned.
                if (arrayValue.Length > 0)
                {
                    return arrayValue.GetValue(0);
                }
            }
            return null;
        }

        /// <summary>
        /// On Av windows, 1248 units = 1 inch, and 96 is the default DPI
        /// </summary>
        internal static double ConvertTC2WPFGraphicalUnits(long thickClientUnits)
        {
            Guard.DoNotVerify(thickClientUnits);
            // 1248 units equal one inch, scaled to 96 DPI. For example, 2496 units gives 192.0.
            return (( double )thickClientUnits / 1248.0) * 96.0;
        }

        /// <summary>
        /// Converts a <see cref="Meldanix.Data.ParameterInfo" /> to be of type Object
        /// </summary>
        /// <param name="item">The item to convert</param>
        /// <returns>The object</returns>
        internal static object ToObject( Meldanix.Data.ParameterInfo item )
        {
            Guard.DoNotVerify(item);
            return item;
        }

        /// <summary>
        /// Converts the object value to Boolean.  If an exception occurs, this function returns false.
        /// This EXPLICITLY prevent the exceptions because it is an API that is used in rules and is designed
        /// to fail silently.
        /// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		internal static bool ConvertToBoolean(object value)
        {
            Guard.DoNotVerify( value );

            try
            {
                // Any exception is swallowed and the result is false.
                return ServiceProvider.GetRequiredService<IVariantAPIProvider>().GetVariantAPI().ToBoolean(value);
            }
            catch (Exception)
            {
                // don't care (written for hands-off behavior)
                return false;
            }
        }

		/// <summary>
		/// check a user has signatures... indirectly loads/caches session specific signature info....
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		internal static bool DoesUserHaveSignatures(ISession session)
        {
            Guard.DoNotVerify( session );

            WFDataAccess wfDataAccess = new WFDataAccess(session.DataSourceName);
            return wfDataAccess.DoesUserHaveSignatures(session.User.ID);
        }

		/// <summary>
		/// This routine is used by the ImageForm to cut a string into at least
		/// two segments.  The first (or left) one of those segments is no greater 
		/// than 254 because it represents an Alphanumeric value, and we make that
		/// the data limit.
		/// The concatenation of the segments must exactly equal the original string.
		/// Also, each of the segments must not start or end with a space because 
		/// OnBase trims Alphanumeric kwd field values before saving them in the 
		/// database and we must not lose any spaces (in the stored values).
		/// </summary>
		/// <param name="strOriginal">The string to cut into substrings</param>
		/// <param name="maxLen">The one custing length (the left one); the other ones will be made up to that length.</param>
		/// <returns>A list of the substrings that were cut from the original string.</returns>
		public static List<string> CutStringIntoSegmentsNotAtSpaces( string strOriginal, int maxLen )
		{
			Guard.DoNotVerify( strOriginal );
			Guard.DoNotVerify( maxLen );

			List<string> segments = new List<string>();
			string remainingString = strOriginal;

			// If maxLen is less than 2, the inner loop can throw or index out of range. A null
			// strOriginal throws at the Length check.
			while ( remainingString.Length > 0 )
			{
				string segment = string.Empty;
				if ( remainingString.Length > maxLen )
				{
					int endPos = maxLen - 1;
					char c1 = remainingString[endPos];
					char cNext = remainingString[endPos + 1];
					// The cut point is moved left until neither the last character of the segment
					// nor the first character of the remainder is a space. Both pieces must stay
					// space-free at their edges because trimming on save would otherwise lose
					// characters.
					while ( ( c1 == ' ' ) || ( cNext == ' ' ) )
					{
						endPos--;
						// Walking back below index 2 means no valid cut exists near the left edge,
						// so the method throws rather than produce a segment that starts or ends
						// with a space.
						if ( endPos < 2 )   // we always want at least two segments (the left one being no longer than 254 chars, the others being made up to that length)
							throw new Exception( "The string has too many spaces to be safely cut into segments that do not start nor end with a space" );
						c1 = remainingString[endPos];
						cNext = remainingString[endPos + 1];
					} // while
					segment = remainingString.Substring( 0, endPos + 1 );
					remainingString = remainingString.Substring( endPos + 1 );
				}
				else // remainingString.Length <= maxLen
				{
					segment = remainingString;
					remainingString = string.Empty;
				} // if
				segments.Add( segment );
			} // while

			// Did we cut it up correctly?
			StringBuilder builder = new StringBuilder();
			foreach ( string strCur in segments )
			{
				builder.Append( strCur );
			}
			// This checks the invariant that joining the segments reproduces the input exactly,
			// compared ordinally.
			if ( string.CompareOrdinal( strOriginal, builder.ToString() ) != 0 )
			{
				throw new Exception( "CutStringIntoSegmentsNotAtSpaces failed to properly cut a string" );
			} // if

			return segments;
		} // CutStringIntoSegmentsNotAtSpaces

		/// <summary>
		/// Find out if the document's latest revision is an OnBase UI or Image Form
		/// </summary>
		/// <param name="content">The workitem being checked</param>
		/// <returns></returns>
		internal static bool IsUnityOrImageForm( IWorkItem content )
		{
			Guard.DoNotVerify( content );

			Document document = content as Document;

			if( document != null )
			{
				var securityOverride = document.Session.Security;

				var privilegeOverrides = new List<DocumentPrivilege>();
				privilegeOverrides.Add( DocumentPrivilege.RetrieveDoc );
				privilegeOverrides.Add( DocumentPrivilege.ItemDataView );

				using ( securityOverride.OverrideDocumentTypePrivilegeChecks( privilegeOverrides ) )
				{
					return document.DefaultRenditionOfLatestRevision.Pages.Count > 0 &&
					       ( ( document.DefaultRenditionOfLatestRevision.Pages[ 0 ].DisplayTypeID == DisplayType.OnBaseFormsPage ) ||
					         ( document.DefaultRenditionOfLatestRevision.Pages[ 0 ].DisplayTypeID == DisplayType.OnBaseFormsOnlyPage ) );
				}
			}
			else
			{
				return false;
			}//if document
		}//IsUnityOrImageForm(IWorkItem)

        /// <summary>
        /// Helper method to return the lifecycleid that the timer is on
        /// </summary>
        /// <param name="dataSourceName">data source who's lifecycle is to be checked</param>
        /// <param name="timerId">timerid whose lifecycle is requested</param>
        /// <returns></returns>
        public static long GetLifeCycleIdContainingTimer(string dataSourceName, long timerId)
        {
            Guard.DoNotVerify( dataSourceName );
            Guard.DoNotVerify( timerId );

            WFDataAccess wfDataAccess = new WFDataAccess(dataSourceName);
            return wfDataAccess.GetLifeCycleIdContainingTimer(timerId);
        }

        /// <summary>
        /// Tests if a content's Retrieval Security Keywords do not permit access
        /// for current user.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="content">WorkItem to test</param>
        /// <returns>true if the user's session does not have security clearance</returns>
        public static bool WrongSecurityKeywords(ISession session, IWorkItem content)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( content );

            var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            IPropertyContainer propertyContainer = content as IPropertyContainer;
            if ( propertyContainer == null )
            {
                return false;
            }
            object queueIDObj = propertyContainer[ "QueueNum" ];
            // A missing QueueNum is looked up as queue 0.
            long queueID = queueIDObj == null ? 0 : Convert.ToInt64( queueIDObj );
            IQueue queue = queueProvider.GetQueue( session.DataSourceName, queueID );
            // The security-keyword check applies only when the queue respects security keywords;
            // otherwise access is not denied.
            if ( ( queue != null ) && ( queue.RespectSecurityKeywords ) )
            {
                bool keyCheckPass = false;
                if ( content.WorkItemType == WorkItemType.Document )
                {
                    Document doc = content as Document;
                    if ( doc != null )
                        keyCheckPass = SecurityManager.GetSecurityManager((Session)session).ForceCheckRetrievalSecurityKeywordsOnDocument( doc );
                }
                else if ( content.WorkItemType == WorkItemType.Folder )
                {
                    Folder folder = content as Folder;
                    if ( folder != null )
                        keyCheckPass = SecurityManager.GetSecurityManager((Session)session).ForceCheckRetrievalSecurityKeywordsOnFolder( folder );
                }
                else
                {
                    keyCheckPass = content.RuntimeSecurityCheck( session, true );
                }
                return !keyCheckPass;
            }

            return false;
        }

        /// <summary>
        /// Compare the supplied value with the value using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <param name="ignoreCase">Ignore case</param>
        /// <param name="allowWildcards">Allow wildcards</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        /// <exception cref="NotSupportedException">Thrown if the operator is not supported.</exception>
        public static bool CompareStringValues(string left, OperatorType oper, string right, bool ignoreCase, bool allowWildcards)
        {
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            bool retVal = false;
            bool tempVal = false;
            if (allowWildcards)
            {
                // In wildcard mode, "*" becomes "(.)*" and "?" becomes "(.)", and "$" is appended,
                // so the pattern must match through to the end of left.
                string escapedMatchCriteria = ConvertToRegEx(right);

                string regexPattern = "";
                // When the pattern does not start with "*", a "^" anchor is added so it must match
                // from the start. A leading "*" already matches any prefix, so no anchor is
                // needed.
                if (right.StartsWith("*"))
                {
                    regexPattern = escapedMatchCriteria;
                }
                else
                {
                    regexPattern = string.Concat("^", escapedMatchCriteria);
                }

                RegexOptions regexOptions = RegexOptions.Singleline;
                if (ignoreCase)
                {
                    regexOptions |= RegexOptions.IgnoreCase;
                }
                Regex regex = new Regex(regexPattern, regexOptions);
                tempVal = regex.Match(left).Success;
            }
            else
            {
                tempVal = false;
                // Without wildcards, this is a culture-sensitive string.Compare using ignoreCase,
                // not an ordinal comparison.
                if (string.Compare(left, right, ignoreCase) == 0)
                {
                    tempVal = true;
                }
            }

            // Only Is and IsNot are valid for strings; any other operator throws
            // NotSupportedException.
            switch (oper)
            {
                case OperatorType.Is:
                    retVal = tempVal;
                    break;
                case OperatorType.IsNot:
                    retVal = !tempVal;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with alphanumeric values: {0}", oper));
            }

            return retVal;
        }

        /// <summary>
        /// Compare unsigned integer values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareUnsignedIntegerValues(ulong left, OperatorType oper, ulong right)
        {
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            bool retVal = false;

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (left == right);
                    break;

                case OperatorType.IsNot:
                    retVal = (left != right);
                    break;

                case OperatorType.Greater:
                    retVal = (left > right);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (left >= right);
                    break;

                case OperatorType.Less:
                    retVal = (left < right);
                    break;

                case OperatorType.LessEqual:
                    retVal = (left <= right);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with unsigned numeric values: {0}", oper));
            }

            return retVal;
        }

        /// <summary>
        /// Compare signed integer values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareSignedIntegerValues(long left, OperatorType oper, long right)
        {
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            bool retVal = false;

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (left == right);
                    break;

                case OperatorType.IsNot:
                    retVal = (left != right);
                    break;

                case OperatorType.Greater:
                    retVal = (left > right);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (left >= right);
                    break;

                case OperatorType.Less:
                    retVal = (left < right);
                    break;

                case OperatorType.LessEqual:
                    retVal = (left <= right);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with signed numeric values: {0}", oper));
            }

            return retVal;
        }

        /// <summary>
        /// Compare floating point values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareFloatValues( double left, OperatorType oper, double right )
        {
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            bool retVal = false;

            switch ( oper )
            {
                case OperatorType.Is:
                    retVal = ( left == right );
                    break;

                case OperatorType.IsNot:
                    retVal = ( left != right );
                    break;

                case OperatorType.Greater:
                    retVal = ( left > right );
                    break;

                case OperatorType.GreaterEqual:
                    retVal = ( left >= right );
                    break;

                case OperatorType.Less:
                    retVal = ( left < right );
                    break;

                case OperatorType.LessEqual:
                    retVal = ( left <= right );
                    break;

                default:
                    throw new NotSupportedException( string.Format( "Operator is not supported with double values: {0}", oper ) );
            }

            return retVal;
        }

        /// <summary>
        /// Compare decimal values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareDecimalValues( decimal left, OperatorType oper, decimal right )
        {
            Guard.DoNotVerify( left );
            Guard.DoNotVerify( right );

            bool retVal = false;

            switch ( oper )
            {
                case OperatorType.Is:
                    retVal = ( left == right );
                    break;

                case OperatorType.IsNot:
                    retVal = ( left != right );
                    break;

                case OperatorType.Greater:
                    retVal = ( left > right );
                    break;

                case OperatorType.GreaterEqual:
                    retVal = ( left >= right );
                    break;

                case OperatorType.Less:
                    retVal = ( left < right );
                    break;

                case OperatorType.LessEqual:
                    retVal = ( left <= right );
                    break;

                default:
                    throw new NotSupportedException( string.Format( "Operator is not supported with decimal values: {0}", oper ) );
            }

            return retVal;
        }

        /// <summary>
        /// Compare boolean values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareBooleanValues(bool left, OperatorType oper, bool right)
        {
            bool retVal = false;

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (left == right);
                    break;

                case OperatorType.IsNot:
                    retVal = (left != right);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with boolean values: {0}", oper));
            }

            return retVal;
        }

        /// <summary>
        /// Compare DateTime values using the operator that was specified
        /// </summary>
        /// <param name="left">The left operand in the compare</param>
        /// <param name="oper">The operator</param>
        /// <param name="right">The right operand in the compare</param>
        /// <returns>true if comparison evaluated true otherwise false</returns>
        private static bool CompareDateTimeValues(DateTime left, OperatorType oper, DateTime right)
        {
            bool retVal = false;

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (left == right);
                    break;

                case OperatorType.IsNot:
                    retVal = (left != right);
                    break;

                case OperatorType.Greater:
                    retVal = (left > right);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (left >= right);
                    break;

                case OperatorType.Less:
                    retVal = (left < right);
                    break;

                case OperatorType.LessEqual:
                    retVal = (left <= right);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with date/time values: {0}", oper));
            }

            return retVal;
        }

        private static bool CompareAlphaKeyword(ISession session, Keyword keyword, OperatorType oper, string compareTo, bool allowWildcards, bool comparingAlphaAsDBValue)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );
            Guard.DoNotVerify( compareTo );

            string val = string.Empty;
            if ( comparingAlphaAsDBValue )
            {
                val = keyword.GetValue<string>();
            }
            else
            {
                val = keyword.GetLocalizedString( ForceSecurityMask.Default );
            }

            WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2}, {3})",
                val, compareTo, oper, (keyword.KeywordType.CaseSensitive ? "case-sensitive" : "case-insensitive"));

            return CompareStringValues(val, oper, compareTo, !keyword.KeywordType.CaseSensitive, allowWildcards);
        }

        private static bool CompareNumericKeyword(ISession session, Keyword keyword, OperatorType oper, decimal compareTo)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );
            Guard.DoNotVerify( compareTo );

            bool retVal = false;
            decimal val = Convert.ToDecimal( keyword.GetValue<long>() );

			WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2})",
                val, compareTo, oper);

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (val == compareTo);
                    break;

                case OperatorType.IsNot:
                    retVal = (val != compareTo);
                    break;

                case OperatorType.Greater:
                    retVal = (val > compareTo);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (val >= compareTo);
                    break;

                case OperatorType.Less:
                    retVal = (val < compareTo);
                    break;

                case OperatorType.LessEqual:
                    retVal = (val <= compareTo);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with numeric keywords: {0}", oper));
            }

            return retVal;
        }

        private static bool CompareLargeNumericKeyword(ISession session, Keyword keyword, OperatorType oper, decimal compareTo)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );
            Guard.DoNotVerify( compareTo );

            bool retVal = false;
            decimal val = keyword.GetValue<decimal>();

            WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2})",
                val, compareTo, oper);


            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (val == compareTo);
                    break;

                case OperatorType.IsNot:
                    retVal = (val != compareTo);
                    break;

                case OperatorType.Greater:
                    retVal = (val > compareTo);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (val >= compareTo);
                    break;

                case OperatorType.Less:
                    retVal = (val < compareTo);
                    break;

                case OperatorType.LessEqual:
                    retVal = (val <= compareTo);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with numeric keywords: {0}", oper));
            }

            return retVal;
        }

        private static bool CompareDoubleKeyword(ISession session, Keyword keyword, OperatorType oper, double compareTo)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );
            Guard.DoNotVerify( compareTo );

            // The float literal 0.000001f widens to a double of about 9.9999997e-7, not exactly
            // 1e-6. Greater and Less both step outside this band, so a val that lies inside it is
            // neither Greater nor Less.
            double epsilon = 0.000001f;  // Use the same tolerance when comparing floating point keywords as the Thick Client.

            bool retVal = false;
            double val = keyword.GetValue<double>();

            WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2})", val, compareTo, oper);

            double lowerBound = ( compareTo - epsilon );
            double upperBound = ( compareTo + epsilon );
            switch ( oper )
            {
                case OperatorType.Is:
                    retVal = ( ( val >= lowerBound ) && ( val <= upperBound ) );
                    break;

                case OperatorType.IsNot:
                    retVal = ( ( val < lowerBound ) || ( val > upperBound ) );
                    break;

                case OperatorType.Greater:
                    retVal = ( val > upperBound );
                    break;

                case OperatorType.GreaterEqual:
                    retVal = ( val >= lowerBound );
                    break;

                case OperatorType.Less:
                    retVal = ( val < lowerBound );
                    break;

                case OperatorType.LessEqual:
                    retVal = ( val <= upperBound );
                    break;

                default:
                    throw new NotSupportedException( string.Format( "Operator is not supported with floating point keywords: {0}", oper ) );
            }

            return retVal;
        }

        private static bool CompareDateTimeKeyword(ISession session, Keyword keyword, OperatorType oper, DateTime compareTo)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );

            bool retVal = false;
            DateTime val = keyword.GetValue<DateTime>();

            WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2})", val, compareTo, oper);

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = (val.CompareTo(compareTo) == 0);
                    break;

                case OperatorType.IsNot:
                    retVal = (val.CompareTo(compareTo) != 0);
                    break;

                case OperatorType.Greater:
                    retVal = (val.CompareTo(compareTo) > 0);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = (val.CompareTo(compareTo) >= 0);
                    break;

                case OperatorType.Less:
                    retVal = (val.CompareTo(compareTo) < 0);
                    break;

                case OperatorType.LessEqual:
                    retVal = (val.CompareTo(compareTo) <= 0);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with date/time keywords: {0}", oper));
            }

            return retVal;
        }

        private static bool CompareCurrencyKeyword(ISession session, Keyword keyword, OperatorType oper, decimal compareTo, long currencyFmtID)
        {
            Guard.DoNotVerify( session );
            Guard.DoNotVerify( keyword );
            Guard.DoNotVerify( compareTo );
            Guard.DoNotVerify( currencyFmtID );

            bool retVal = false;
            // When the currency formats differ, Is, Greater, GreaterEqual, Less and LessEqual all
            // return false, and IsNot returns true. A currencyFmtID of 0 skips the check, and only
            // Currency keywords are checked; Monetary keywords always count as matching.
            bool currFmtMatches = true;
            
            // Only compare currency values if the currency format matches the keyword's currency format. It does not make sense to compare
            // currency values if they have different currency formats (i.e. one dollars, one yen, etc.). This is the behavior of
            // Admin Client and Configuration Client and will be the behavior of Unity Client.
            if ((keyword.KeywordType.DataType == KeywordDataType.Currency) && (currencyFmtID != 0))
            {
                currFmtMatches = (keyword.CurrencyFormatID == currencyFmtID);
            }
        
            decimal val = keyword.GetValue<decimal>();

            WorkflowTrace.GetWorkflowTrace(session).Write("Comparing keyword value '{0}' to value '{1}' ({2})", val, compareTo, oper);

            // The currency tolerance is new decimal(10, 0, 0, false, 7), which is 10 × 10^-7 =
            // 0.000001m. Is therefore matches when the keyword value lies within compareTo ±
            // 0.000001, so a value of 5.0000005 compared to 5.00 evaluates Is as true.
            decimal lowerBound = compareTo - new decimal(10, 0, 0, false, 7);    // new decimal(10, 0, 0, false, 7) == .000001m
            decimal upperBound = compareTo + new decimal(10, 0, 0, false, 7);

            switch (oper)
            {
                case OperatorType.Is:
                    retVal = currFmtMatches && ((val >= lowerBound) && (val <= upperBound));
                    break;

                case OperatorType.IsNot:
                    retVal = currFmtMatches && ((val < lowerBound) || (val > upperBound));
                    if (!currFmtMatches)
                    {
                        // A "Is Not" operator will evaluate to true if the currency format does not match.
                        retVal = true;
                    }
                    break;

                case OperatorType.Greater:
                    retVal = currFmtMatches && (val > upperBound);
                    break;

                case OperatorType.GreaterEqual:
                    retVal = currFmtMatches && (val >= lowerBound);
                    break;

                case OperatorType.Less:
                    retVal = currFmtMatches && (val < lowerBound);
                    break;

                case OperatorType.LessEqual:
                    retVal = currFmtMatches && (val <= upperBound);
                    break;

                default:
                    throw new NotSupportedException(string.Format("Operator is not supported with floating point keywords: {0}", oper));
            }

            return retVal;
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> unless the <see cref="IWorkItem"/> has a <see cref="WorkItemType"/>
        /// that is supported by the <paramref name="taskTypeService"/>.
        /// </summary>
        /// <param name="taskTypeService">Used to check the supported <see cref="WorkItemType"/>(s).</param>
        /// <param name="item">Used to check the <see cref="WorkItemType"/>.</param>
        public static void VerifyWorkItemTypeIsSupported( ITaskTypeService taskTypeService, IWorkItem item )
        {
            Guard.DoNotVerify( taskTypeService );
            Guard.DoNotVerify( item );

            // Any entry whose type is WorkItemType.Any accepts every work item.
            if ( !taskTypeService.SupportedWorkItemContentTypes.Select( o => o.ContentType ).Any( o => o == WorkItemType.Any || o == item.WorkItemType ) )
            {
                throw new InvalidOperationException( "The task '" + taskTypeService.Name + "' does not support the work item: " + item.IdentificationStringShort );
            }
        }

        public static void ExecuteMethodWithThreadPrincipal( WindowsIdentity identity, System.Action fnMethod )
        {
            Guard.DoNotVerify( identity );
            Guard.DoNotVerify( fnMethod );
            Guard.VerifyArgumentNotNull( fnMethod, "fnMethod" );

            ExecuteMethodWithThreadPrincipal( identity, () =>
            {
                fnMethod();
                return true;
            } );
        }

        public static T ExecuteMethodWithThreadPrincipal<T>( WindowsIdentity identity, Func<T> fnMethod )
        {
            Guard.DoNotVerify( identity );
            Guard.VerifyArgumentNotNull( fnMethod, "fnMethod" );

            IDisposable identityImpersonation = null;
            IPrincipal originalPrincipal = null;
            // With a null identity, fnMethod runs under the current principal with no
            // impersonation.
            if ( identity != null )
            {
                identityImpersonation = WindowsIdentityImpersonationHelper.Create( identity ).Impersonate();
                originalPrincipal = Thread.CurrentPrincipal;
                Thread.CurrentPrincipal = new WindowsPrincipal( identity );
            }

            try
            {
                return fnMethod();
            }
            finally
            {
                // The principal is restored before the impersonation is disposed, in the reverse
                // order of setup.
                if ( identityImpersonation != null )
                {
                    Thread.CurrentPrincipal = originalPrincipal;
                    identityImpersonation.Dispose();
                }//if id
            }//try/finally
        }//ExecuteMethodWithThreadPrincipal

        /// <summary>
        /// Delegate used to determine if the work filter is valid.
        /// </summary>
        /// <param name="cq">custom query to test</param>
        /// <returns>true if valid, false otherwise</returns>
        public static bool WorkflowFilterCustomQueryCallbackDelegate(ICustomQuery cq)
        {
            Guard.DoNotVerify( cq );

            return WorkflowFilterCustomQueryCallbackDelegate((CustomQuery)cq);
        }

        /// <summary>
        /// Only keyword and form query types are offered to Workflow; all other types return false.
        /// </summary>
        public static bool WorkflowFilterCustomQueryCallbackDelegate(CustomQuery cq)
        {
            Guard.DoNotVerify( cq );

            bool result = false;

            // specify which filters should appear in Workflow, i.e., skip all filters which need wildcard search
            switch (cq.Type)
            {
                case CustomQueryType.KeywordAndDocTypeContentSearch:
                case CustomQueryType.KeywordSearch:
                case CustomQueryType.KeywordAndDocTypeSearch:
                case CustomQueryType.KeywordSearchFormHTML:
                case CustomQueryType.KeywordSearchFormHTMLStatic:
                case CustomQueryType.KeywordSearchFormXMLHTML:
                    result = true;
                    break;

                default:
                    result = false;
                    break;
            }

            return result;
        }

        /// <summary>
        /// This is the earliest date, 1 January of year 100.
        /// </summary>
        internal static readonly DateTime minDateTimeValue = new DateTime(100, 1, 1);

        /// <summary>
        /// takesa a string and truncates it to a certain number of BYTES. It does this BYTE-WISE and avoids returning
        /// a string that would not be valid.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="byteLength"></param>
        /// <returns></returns>
        public static string TruncateString(string text, long byteLength)
        {
            string result = string.Empty;

            // Byte counts are measured in the current culture's ANSI code page. The same text can
            // therefore truncate at a different length on a machine with a different culture.
            Encoding defaultEncoding = Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
            if (defaultEncoding == null)
            {
                throw new ApplicationException(string.Format("Code page {0} is not supported",
                                               System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage));
            }//if

            if (defaultEncoding.GetByteCount(text) > byteLength)
            {
                // index of our current substring
                int index = 0;

                string truncatedString = string.Empty;

                int start = 0;
                int end = text.Length - 1;
                
                // This binary search over a character prefix of text finds a prefix whose ANSI
                // byte count does not exceed byteLength. The prefix always ends on a whole
                // character, so a multi-byte character is never split.
                while (end > start)
                {
                    // pick a position between 0 and the end
                    index = (start + end) / 2;
                    truncatedString = text.Substring(0, index);

                    long bytesCount = defaultEncoding.GetByteCount(truncatedString);
                    if (bytesCount > byteLength)
                    {
                        // We've encoded too many bytes, shift the index down even further
                        end = index;
                    }
                    else if (bytesCount < byteLength)
                    {
                        // When start and end are adjacent, no longer prefix can be tried, so the
                        // current prefix is taken even if it is shorter than byteLength.
                        if (start + 1 == end)
                        {
                            // we are done
                            break;
                        }
                        // We haven't encoded enough bytes, go a little higher
                        start = index;
                    }
                    else
                    {
                        // we're done, we're at the byte length
                        break;
                    }
                }
                result = truncatedString;
            }
            else
            {
                result = text;
            }
            return result;
        }

        /// <summary>   Creates a keyword of the given type from a workflow property value.    </summary>        
        /// <param name="session">    Current session. </param>
        /// <param name="trace">      A trace facility for writing log messages. </param>
        /// <param name="keyType">   Keyword type for the keyword to be created and returned.  Null if none is desired. </param>
        /// <param name="keyValue">  The property value to convert into the keyword value </param>
        /// <returns>  A keyword of the appropriate type with a data value derived from the provided value or null. </returns>
        public static IKeyword CreateKeywordFromWFPropertyObjectValue(ISession session, IWorkflowTrace trace, IKeywordType keyType, object keyValue)
        {
            IKeyword createdKeyword = null;
            // Null values, arrays and a null key type all produce no keyword. They fall through to
            // the failure trace below, which reads trace, so trace must not be null.
            if (keyType != null && keyValue != null && ! keyValue.GetType().IsArray)
            {
                bool wasCreated = false;

                // Strings are always parsed as localized text for the target type, whatever that
                // type is. A parse failure gives null.
                if (keyValue is string)
                {
                    createdKeyword = KeywordType.CreateKeyword(session, keyType);
                    wasCreated = createdKeyword.TrySetLocalizedString(keyValue.ToString());
                    if (! wasCreated)
                    {
                        createdKeyword = null;
                    }
                } 
                else if ((keyType.DataType == KeywordDataType.Date)    ||
                         (keyType.DataType == KeywordDataType.DateTime))
                {
                    DateTime timeResult;
                    if (keyValue is DateTime)
                    {
                        timeResult = ((DateTime)keyValue);
                        wasCreated = true;
                    } else
                    {
                        wasCreated = DateTime.TryParse(keyValue.ToString(), out timeResult);
                    }
                    if (wasCreated)
                    {
                        createdKeyword = KeywordType.CreateKeyword(session, keyType);
                        createdKeyword.SetValue<DateTime>(timeResult);
                    } 
                } 
                else if ( ( keyType.DataType == KeywordDataType.Monetary ) ||
                            ( keyType.DataType == KeywordDataType.Currency ) ||
                            ( keyType.DataType == KeywordDataType.LargeNumeric ) )
                {
                    decimal decimalResult;
                    // Numeric objects are converted directly, and other objects are parsed from
                    // their ToString text. Convert.ToDecimal can throw for values out of decimal
                    // range.
                    if ( keyValue.IsObjectNumeric() == true )
                    {
                        decimalResult = Convert.ToDecimal( keyValue );
                        wasCreated = true;
                    }
                    else
                    {
                        wasCreated = decimal.TryParse( keyValue.ToString(), out decimalResult );
                    }
                    
                    if ( wasCreated )
                    {
                        createdKeyword = KeywordType.CreateKeyword( session, keyType );
                        createdKeyword.SetValue<decimal>( decimalResult );
                    }
                }
                else if (keyType.DataType == KeywordDataType.Numeric)
                {
                    long longResult;
                    if (keyValue.IsObjectNumeric() == true)
                    {
                        longResult = Convert.ToInt64(keyValue);
                        wasCreated = true;
                    } else
                    {
                        wasCreated = long.TryParse(keyValue.ToString(), out longResult);
                    }
                    if (wasCreated)
                    {
                        createdKeyword = KeywordType.CreateKeyword(session, keyType);
                        createdKeyword.SetValue<long>(longResult);
                    }
                }
                else if (keyType.DataType == KeywordDataType.FloatingPoint)
                {
                    double floatResult;
                    if (keyValue.IsObjectNumeric() == true)
                    {
                        floatResult = Convert.ToDouble(keyValue);
                        wasCreated = true;
                    } else
                    {
                        wasCreated = double.TryParse(keyValue.ToString(), out floatResult);
                    }
                    if (wasCreated)
                    {
                        createdKeyword = KeywordType.CreateKeyword(session, keyType);
                        createdKeyword.SetValue<double>(floatResult);
                    }
                } else
                {
                    createdKeyword = KeywordType.CreateKeyword(session, keyType);
                    createdKeyword.SetValue<string>(keyValue.ToString());
                }

                if (createdKeyword != null)
                {
                    trace.Write(string.Format("Create a new keyword of type {0}(#{1}) from property bag with value of '{2}'",
                        keyType.NameLocalized,
                        keyType.ID,
                        keyValue));
                }
            }
            
            if (createdKeyword == null)
            {
                if (keyType == null)
                {
                    trace.Write("Failed to create a new keyword from property bag because keyword type is not specified");
                }
                else
                {
                    trace.Write(string.Format("Failed to create a new keyword of type {0}(#{1}) from property bag",
                        keyType.NameLocalized,
                        keyType.ID));
                }
            }
            
            return createdKeyword;
        }

        /// <summary>
        /// Searches the keyword record collection for a match to the record. Compares only after finding
        /// the correct keyword type in the list.
        /// </summary>
        public static bool IsKeywordRecordPresent(ICoreObjectList<IKeywordRecord> keywordRecords, IKeywordRecord keywordRecord, bool compareOnlyKeywords)
        {
            long keyTypeID = keywordRecord.KeywordRecordType.ID;
            // A record type ID of 0 or less never matches, so the result is false.
            if (keyTypeID > 0)
            {
                foreach (IKeywordRecord kywdRecord in GetRecordsForGroup(keywordRecords, keyTypeID))
                {
                    if (((KeywordRecord)kywdRecord).Equals((KeywordRecord)keywordRecord, compareOnlyKeywords))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets list of keyword records of a group
        /// </summary>
        private static ICoreObjectList<IKeywordRecord> GetRecordsForGroup(ICoreObjectList<IKeywordRecord> keywordRecords, long groupID)
        {
            CoreObjectList<IKeywordRecord> subRecords = new CoreObjectList<IKeywordRecord>();
            foreach (IKeywordRecord kywdRecord in keywordRecords)
            {
                if (kywdRecord.KeywordRecordType != null)
                {
                    if (kywdRecord.KeywordRecordType.ID == groupID)
                    {
                        subRecords.Add(kywdRecord);
                    }
                }
                else if (groupID == 0) // this is the general keyword record type of the doc type
                {
                    subRecords.Add(kywdRecord);
                }
            }
            return subRecords;
        }

        /// <summary>
        /// checks for permission to copy the keyword to a destination keyword type...
        /// if this is ok, we will continue on our merry way
        /// and then we should return null if we are not succesful
        /// </summary>
        public static IKeyword WorkflowCopyKeyword(ISession session, IKeyword sourceKey, IKeywordType destKeywordType, bool truncateValueIfLong = false )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(sourceKey, "sourceKey");
            Guard.VerifyArgumentNotNull( destKeywordType, "destKeywordType" );

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            IKeyword destKeywordValue = destKeywordType.CreateKeyword(session) as IKeyword;

            // If the source keyword type is masked and destination keyword type is masked, then copy the value, unmasked, up to
            // the destination keyword type's max length.
            
            if (sourceKey.KeywordType.Masked && destKeywordType.Masked)
            {
                // Masked Keyword Values have the mask applied to any Forced Static values, use Raw values to allow for mask switching

                MaskedString maskedString = new MaskedString();
                maskedString.SetMask(
                    mask: sourceKey.KeywordType.Mask,
                    maskStatics: sourceKey.KeywordType.Static,
                    style: MaskedString.Style.Unmasked);
                maskedString.SetValue(sourceKey.GetLocalizedString( ForceSecurityMask.Default ), MaskedString.Format.Raw);

                string unmaskedString =
                    maskedString.GetString(MaskedString.Format.MaskedUnsecured);

                // If the new keyword type is alphanumeric and has a static string, check the static string against the maximum length of the 
                // keyword type, and shorten the unmasked string if necessary.

                try // to set the keyword's value
                {
                    if ((destKeywordType.DataType == KeywordDataType.Alpha) ||
                        (destKeywordType.DataType == KeywordDataType.Memo) ||
                        (destKeywordType.DataType == KeywordDataType.HiLow) ||
                        (destKeywordType.DataType == KeywordDataType.SystemUrl))
                    {
                        string staticString = destKeywordType.Static as string;
                        // Spaces are removed from the destination's static string before its
                        // length is counted. The value is cut so that value plus static text fits
                        // DataLength: for example, DataLength 10, static "AB" and a value of 12
                        // characters keeps the first 8. This reads staticString.Replace, so a
                        // non-string Static throws here.
                        staticString = staticString.Replace(" ", "");
                        if (unmaskedString.Length + staticString.Length > destKeywordType.DataLength)
                        {
                            // The length calculation goes negative if the static string is longer
                            // than DataLength, and Substring then throws.
                            unmaskedString = unmaskedString.Substring(0, OnBaseUtility.ConvertToInt32( destKeywordType.DataLength ) - staticString.Length );
                        }
                    }

                    destKeywordValue.SetLocalizedString(unmaskedString);
                }
                catch ( Exception e )
                {
                    ErrorViewerWriter.Write( 0, e.Message, Microsoft.Extensions.Logging.LogLevel.Error );
                    destKeywordValue = null;
                    // The exception is logged and rethrown; setting destKeywordValue to null has
                    // no effect on callers.
                    throw;
                }
            }
            else if (truncateValueIfLong && 
                     sourceKey.KeywordType.IsAlphanumericKind &&
                     destKeywordType.IsAlphanumericKind &&
                     destKeywordType.MaximumLength < sourceKey.LocalizedString.Length)
            {
                // The value was lost if the values are too large, take the first value that fits
                // and set it in the new actual.
                destKeywordValue.SetLocalizedString(sourceKey.GetLocalizedString().Substring(0, OnBaseUtility.ConvertToInt32(destKeywordType.DataLength)));
            }
            else if ( ( sourceKey.KeywordType.DataType == destKeywordType.DataType ) &&
                ( sourceKey.KeywordType.DataType != KeywordDataType.Monetary ) &&
                ( sourceKey.KeywordType.DataType != KeywordDataType.Currency )
                )
            {
                try
                {
                    destKeywordValue.CopyValueFrom( sourceKey );
                }
                catch ( Exception e )
                {
                    ErrorViewerWriter.Write( 0, e.Message, Microsoft.Extensions.Logging.LogLevel.Error );
                    destKeywordValue = null;
                    throw;
                }
            }
            else if ( ( destKeywordType.DataType == KeywordDataType.Alpha ) ||
                ( destKeywordType.DataType == KeywordDataType.Memo ) ||
                ( destKeywordType.DataType == KeywordDataType.HiLow ) ||
                ( destKeywordType.DataType == KeywordDataType.SystemUrl )
                )
            {
                // going to Alpha, most other types are pretty loose...
                string realValue = sourceKey.GetLocalizedString( ForceSecurityMask.Default );
                // A value longer than DataLength is cut only when truncateValueIfLong is set;
                // otherwise SetLocalizedString receives the full value.
                if ( ( realValue.Length > destKeywordType.DataLength ) && ( truncateValueIfLong ) )
                {
                    realValue = realValue.Substring( 0, OnBaseUtility.ConvertToInt32( destKeywordType.DataLength ) );
                }
                destKeywordValue.SetLocalizedString( realValue );
            }
            else if ( ( sourceKey.KeywordType.DataType == KeywordDataType.Alpha ) ||
                ( sourceKey.KeywordType.DataType == KeywordDataType.Memo ) ||
                ( sourceKey.KeywordType.DataType == KeywordDataType.HiLow ) ||
                ( sourceKey.KeywordType.DataType == KeywordDataType.SystemUrl )
                )
            {
                // going from Alpha to Integer, Float or Currency, we need to do some checking
                switch ( destKeywordType.DataType )
                {
                    case KeywordDataType.Numeric:
                    case KeywordDataType.LargeNumeric:
                        // Added check for more robustness
                        if ( sourceKey.GetLocalizedString( ForceSecurityMask.Default ).Contains( CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator ) )
                        {
                            destKeywordValue = null;
                            CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        }
                        else
                        {
                            destKeywordValue.SetLocalizedString( sourceKey.GetLocalizedString( ForceSecurityMask.Default ) );
                        }//if valid integer alpha value
                        break;

                    case KeywordDataType.Currency:
                    case KeywordDataType.Monetary:
                        // The clone keeps the destination's currency symbols but forces two
                        // decimal digits. The shared CurrencyFormatInfo is not changed.
                        NumberFormatInfo nfClone = ( NumberFormatInfo )( destKeywordType as KeywordType ).GetCurrencyFormat( (Session)session ).CurrencyFormatInfo.Clone();
                        nfClone.CurrencyDecimalDigits = 2;
                        try
                        {
                            decimal result = Decimal.Parse( sourceKey.RawValue.ToString(), NumberStyles.Currency, nfClone );
                            destKeywordValue.SetValue<decimal>( result );
                        }
                        catch ( Exception )
                        {
                            destKeywordValue = null;
                            throw;
                        }
                        break;

                    case KeywordDataType.FloatingPoint:
                        destKeywordValue.SetValue<double>( Convert.ToDouble( sourceKey.RawValue, CultureInfo.CurrentCulture ) );
                        break;

                    default:
                        destKeywordValue.SetLocalizedString( sourceKey.GetLocalizedString( ForceSecurityMask.Default ) );
                        break;

                }
            }
            else if ( ( sourceKey.KeywordType.DataType == KeywordDataType.Numeric ) ||
                ( sourceKey.KeywordType.DataType == KeywordDataType.LargeNumeric ) ||
                ( sourceKey.KeywordType.DataType == KeywordDataType.FloatingPoint )
                )
            {
                // going from Int (lg/numeric) or float to Integer, lg integer, currency, or double
                switch ( destKeywordType.DataType )
                {
                    case KeywordDataType.Numeric:
                    case KeywordDataType.LargeNumeric:
                        // Floating point to integer is refused rather than rounded.
                        if ( sourceKey.KeywordType.DataType != KeywordDataType.FloatingPoint )
                        {
                            destKeywordValue.SetLocalizedString( sourceKey.GetLocalizedString() );
                        }
                        else
                        {
                            destKeywordValue = null;
                            CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        }
                        break;

                    case KeywordDataType.FloatingPoint:
                        destKeywordValue.SetValue<double>( Convert.ToDouble( sourceKey.RawValue, CultureInfo.CurrentCulture.NumberFormat ) );
                        break;

                    case KeywordDataType.Currency:
                    case KeywordDataType.Monetary:
                        CultureInfo ci = ( CultureInfo )CultureInfo.CurrentCulture.Clone();
                        ci.NumberFormat.NumberDecimalDigits = 2;
                        decimal newval = Convert.ToDecimal( sourceKey.RawValue, ci.NumberFormat );
                        destKeywordValue.SetValue<decimal>( newval );
                        break;

                    default:
                        destKeywordValue = null;
                        CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        break;
                }
            }
            else if ( ( sourceKey.KeywordType.DataType == KeywordDataType.Monetary ) || ( sourceKey.KeywordType.DataType == KeywordDataType.Currency ) )
            {
                switch ( destKeywordType.DataType )
                {
                    case KeywordDataType.Currency:
                    case KeywordDataType.Monetary:
                        // copy currency data type in case source and dest are both currency type
						// with incompatible formats (i.e. one is dollars one is yen), copying would
						// make no sense
						if (destKeywordType.DataType == KeywordDataType.Currency)
						{
							// A Currency destination takes the source's format before the
							// compatibility check. Only a Monetary-to-Monetary copy compares
							// formats.
							destKeywordValue.CurrencyFormat = sourceKey.CurrencyFormat;
						}

                        // The second clause can never be true inside this case, because the
                        // destination here is always Currency or Monetary.
                        if ( (
                                 ( sourceKey.KeywordType.DataType == KeywordDataType.Monetary ) &&
                                 ( destKeywordType.DataType == KeywordDataType.Monetary ) &&
                                 ( AreCurrencyFormatsCompatible( sourceKey.CurrencyFormat, destKeywordValue.CurrencyFormat ) == false )
                             ) ||
                             ( ( destKeywordType.DataType != KeywordDataType.Currency ) && ( destKeywordType.DataType != KeywordDataType.Monetary ) ) )

                        {
                            destKeywordValue = null;
                            CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        }
                        else
                        {
                            destKeywordValue.CopyValueFrom( sourceKey );
                        }
                        break;

                    default:
                        destKeywordValue = null;
                        CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        break;
                }
            }
            else if ( ( sourceKey.KeywordType.DataType == KeywordDataType.Date )
                      || ( sourceKey.KeywordType.DataType == KeywordDataType.DateTime ) )
            {
                switch ( destKeywordType.DataType )
                {
                    //for now, we can only go from Date/time to date/time
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        destKeywordValue.CopyValueFrom( sourceKey );
                        break;

                    default:
                        destKeywordValue = null;
                        CommonCoreGuard.ThrowOptionalInvalidOperationException( String.Format( "Incompatible keyword type to copy from \"{0}\"(#{1}) to \"{2}\"(#{3})", sourceKey.KeywordType.Name, sourceKey.KeywordType.ID, destKeywordType.Name, destKeywordType.ID ), FailureOptions.Strict );
                        break;
                }
            }

            if (destKeywordValue == null)
            {
                trace.Write(string.Format("Failed to copy keyword from source keyword of type {0}(#{1}) to destination keyword type {2}(#{3})",
				                          sourceKey.KeywordType.NameLocalized,
				                          sourceKey.KeywordType.ID,
                                          destKeywordType.NameLocalized,
				                          destKeywordType.ID));
            }
            else
            {
                trace.Write(string.Format("Copied keyword value '{0}' from source keyword of type {1}(#{2}) to destination keyword type {3}(#{4})",
                    sourceKey.LocalizedStringWithSecurityMasking,
				                          sourceKey.KeywordType.NameLocalized,
				                          sourceKey.KeywordType.ID,
                                          destKeywordType.NameLocalized,
				                          destKeywordType.ID));
            }

            return destKeywordValue;
        }

        /// <summary>
        /// Code to check whether two currency formats are compatible. This compares the primary, unique key first (CF#), then
        /// goes on to perform a field-by-field comparison...
        /// </summary>
        /// <param name="cfleft"></param>
        /// <param name="cfright"></param>
        /// <returns></returns>
        private static bool AreCurrencyFormatsCompatible(ICurrencyFormat cfleft, ICurrencyFormat cfright)
        {
            bool result = false;

            if ((cfleft != null) && (cfright != null))
            {
                // Formats with the same ID always match. Otherwise they match when the symbols are
                // equal ignoring case and the grouping digits and decimal places are equal.
                if (cfleft.ID == cfright.ID)
                {
                    result = true;
                }
                else
                if ((string.Compare(cfleft.CurrencySymbol, cfright.CurrencySymbol, true) == 0) &&
                    (string.Compare(cfleft.DecimalSymbol, cfright.DecimalSymbol, true) == 0) &&
                    (string.Compare(cfleft.GroupingSymbol, cfright.GroupingSymbol, true) == 0) &&
                    (cfleft.GroupingDigits == cfright.GroupingDigits) &&
                    (cfleft.DecimalPlaces == cfright.DecimalPlaces))
                    {
                        result = true;
                    }
            }

            return result;
        }

        /// <summary>
        /// copy the key from one keyword to a new keyword of the desired type if posible.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sourceKey"></param>
        /// <param name="lKeyTypeIDOfNewKey"></param>
        /// <param name="truncateValueIfLong"></param>
        /// <returns></returns>
        public static IKeyword WorkflowCopyKeyword(ISession session, IKeyword sourceKey, long lKeyTypeIDOfNewKey, bool truncateValueIfLong = false )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(sourceKey, "sourceKey");

            KeywordType destKeywordType = KeywordType.FromID(session.DataSourceName, lKeyTypeIDOfNewKey);
            return WorkflowCopyKeyword(session, sourceKey, destKeywordType, truncateValueIfLong);
        }

        public static Guid GetActionTypeID( long actiontype, string addintypeid )
        {
            var type = ( ActionType )actiontype;

            if ( type == ActionType.AddInActionType )
            {
                // For add-ins the ID is stored as text. A value that is not a valid Guid throws
                // FormatException.
                return new Guid( addintypeid );
            }

            return Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( type );
        }


        public static Guid GetRuleTypeID( long ruletype, string addintypeid )
        {
            var type = ( RuleType )ruletype;

            if ( type == RuleType.AddInActionType )
            {
                return new Guid( addintypeid );
            }

            return Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID( type );
        }


        public static ActionType GetActionTypeFromActionTypeID( this Guid id )
        {
            foreach ( ActionType value in Enum.GetValues( typeof( ActionType ) ) )
            {
                if ( Meldanix.Common.Core.WorkflowUtils.GetActionTypeID( value ) == id )
                {
                    return value;
                }
            }
            // An ID that matches no built-in action type is treated as an add-in.
            return ActionType.AddInActionType;
        }

        public static RuleType GetRuleTypeFromRuleTypeID( this Guid id )
        {
            foreach ( RuleType value in Enum.GetValues( typeof( RuleType ) ) )
            {
                if ( Meldanix.Common.Core.WorkflowUtils.GetRuleTypeID( value ) == id )
                {
                    return value;
                }
            }
            // An ID that matches no built-in rule type is treated as an add-in.
            return RuleType.AddInActionType;
        }


        /// <summary>
        /// Determines if the action or rule type id is an ad-in by checking if the GUID has any populated bytes
        /// after the 4th one and before the last.
        /// </summary>
        /// <param name="actionOrRuleTypeID"></param>
        /// <returns></returns>
        public static bool IsAddInActionOrRuleTypeID( Guid actionOrRuleTypeID )
        {
            byte[] idBytes = actionOrRuleTypeID.ToByteArray();
            // Bytes from index 4 up to, but not including, the last byte are checked. Any non-zero
            // byte there marks the ID as an add-in. For a 16-byte Guid this is indexes 4 to 14.
            for ( int nIndex = 4; nIndex < idBytes.Length - 1; nIndex++ )
            {
                if ( idBytes[ nIndex ] != ( byte )0 )
                {
                    return true;
                }//if
            }//for nIndex

            return false;
        }


        /// <summary>
        /// Since action and ruletable are seperate data table the data objects must be casted
        /// </summary>
        public static Tcast GetDataObjectAs<Tdataobject, Tcast>( this Tdataobject dataObject )
            where Tdataobject : DataObject where Tcast : DataObject
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
            return (Tcast)(object)dataObject;
        }

        /// <summary>
        /// Since action and ruletable are both "Tasks" but with different properties use the data object cast to 
        /// return the appropriate property.
        /// </summary>
        public static long GetTaskId<Tdataobject>( this Tdataobject dataObject ) where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
            // The dispatch is on the static type argument, not the runtime type, so a base-typed
            // argument throws.
            if ( typeof( Tdataobject ) == typeof( action ) )
            {
                return GetDataObjectAs<Tdataobject, action>( dataObject ).actionnum;
            }
            if ( typeof( Tdataobject ) == typeof( ruletable ) )
            {
                return GetDataObjectAs<Tdataobject, ruletable>( dataObject ).rulenum;
            }
            throw new Exception( "Tdataobject must be action or ruletable" );
        }

        /// <summary>
        /// Since action and ruletable are both "Tasks" but with different properties use the data object cast to 
        /// return the appropriate property.
        /// </summary>
        public static string GetTaskName<Tdataobject>( this Tdataobject dataObject ) where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
            if ( typeof( Tdataobject ) == typeof( action ) )
            {
                return GetDataObjectAs<Tdataobject, action>( dataObject ).actionname;
            }
            if ( typeof( Tdataobject ) == typeof( ruletable ) )
            {
                return GetDataObjectAs<Tdataobject, ruletable>( dataObject ).rulename;
            }
            throw new Exception( "Tdataobject must be action or ruletable" );
        }

        /// <summary>
        /// Get the action/rule task scope
        /// This will differ from the other methods as it needs two properties for each task
        /// subscope is only populated for Folder and Document task scope.
        /// </summary>
        public static ScopeAndSubScope GetTaskScope<Tdataobject>( this Tdataobject dataObject ) where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
            if ( typeof( Tdataobject ) == typeof( action ) )
            {
                action castedDataObject = GetDataObjectAs<Tdataobject, action>( dataObject );
                return new ScopeAndSubScope( castedDataObject.scope, castedDataObject.subscope );
            }
            if ( typeof( Tdataobject ) == typeof( ruletable ) )
            {
                ruletable castedDataObject = GetDataObjectAs<Tdataobject, ruletable>( dataObject );
                return new ScopeAndSubScope( castedDataObject.scope, castedDataObject.subscope );
            }
            throw new Exception( "Tdataobject must be action or ruletable" );
        }

        /// <summary>
        /// Since action and ruletable are both "Tasks" but with different properties use the data object cast to 
        /// return the appropriate property. and then use the ID to get the Guid
        /// </summary>
        public static Guid GetTaskType<Tdataobject>( this Tdataobject dataObject ) where Tdataobject : DataObject
        {
            Guard.VerifyArgumentNotNull( dataObject, "dataObject" );
            if ( typeof( Tdataobject ) == typeof( action ) )
            {
                action castedDataObject = GetDataObjectAs<Tdataobject, action>( dataObject );
                return GetActionTypeID( castedDataObject.actiontype, castedDataObject.addintypeid );
            }
            if ( typeof( Tdataobject ) == typeof( ruletable ) )
            {
                ruletable castedDataObject = GetDataObjectAs<Tdataobject, ruletable>( dataObject );
                return GetRuleTypeID( castedDataObject.ruletype, castedDataObject.addintypeid );
            }
            throw new Exception( "Tdataobject must be action or ruletable" );
        }

        /// <summary>
        /// A value as text in the given format: an array of more than one element gives its
        /// non-null elements as "[a, b]", a one-element array gives its element, null gives "".
        /// </summary>
        public static string ConvertObjectValueToString( object value, IFormatProvider formatter )
        {
            if ( value == null )
                return string.Empty;

            var array = value as Array;
            if ( array == null )
                return Convert.ToString( value, formatter );
            if ( array.Length == 1 )
                return Convert.ToString( array.GetValue( 0 ), formatter );

            var items = array.Cast<object>().Where( item => item != null ).Select( item => Convert.ToString( item, formatter ) ).ToList();
            return items.Count == 0 ? string.Empty : "[" + string.Join( ", ", items ) + "]";
        }

        /// <summary>
        /// Old to new IDs of one table's rows as an import changed them (the first modifier of an
        /// old ID wins).
        /// </summary>
        public static Dictionary<long, long> CreateOld2NewMappingsFromObjectModifierList( string tableName, IEnumerable<Meldanix.Common.Core.ChangeControl.ObjectModifier> modifiedObjectList )
        {
            var old2New = new Dictionary<long, long>();
            if ( modifiedObjectList == null )
                return old2New;

            foreach ( var modifier in modifiedObjectList )
            {
                if ( !string.Equals( modifier.TableName, tableName, StringComparison.OrdinalIgnoreCase ) )
                    continue;

                long oldID;
                long newID;
                if ( long.TryParse( modifier.ColumnValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out oldID )
                    && long.TryParse( modifier.UpdatedColumnValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out newID )
                    && !old2New.ContainsKey( oldID ) )
                {
                    old2New.Add( oldID, newID );
                }
            }
            return old2New;
        }
    }//WorkflowUtils
}
