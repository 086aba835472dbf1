using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents an error that occurs while trying to add or remove an item from a selected queue that
    /// already contains the item.
    /// </summary>
    public class ActionAlreadyInTaskListException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ActionAlreadyinTaskListException object.
        /// </summary>
        /// <param name="parentTaskList">The parent task list where the error occurred.</param>
        /// <param name="action">The action associated with the error.</param>
        public ActionAlreadyInTaskListException(WFTaskList parentTaskList, WFAction action)
        {
            // No base message is passed, so Message holds only the default Exception text. The
            // context lives in the properties below.
            ParentTaskList = parentTaskList;
            Action = action;
        }

        /// <summary>
        /// Gets the parent task list where the error occurred.
        /// </summary>
        public WFTaskList ParentTaskList { get; private set; }

        /// <summary>
        /// Gets the action associated with the error.
        /// </summary>
        public WFAction Action { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs while trying to add an adhoc task to a selected queue that
    /// already contains the queue.
    /// </summary>
    public class AdhocTaskAlreadyInQueueException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the AdhocTaskAlreadyInQueueException object.
        /// </summary>
        /// <param name="queue">The parent queue where the error occurred.</param>
        /// <param name="adhocTask">The adhoc task associated with the error.</param>
        public AdhocTaskAlreadyInQueueException(WFQueue queue, WFTaskList adhocTask)
        {
            // No base message is passed. Callers get the queue and the task from the properties.
            Queue = queue;
            AdhocTask = adhocTask;
        }

        /// <summary>
        /// Gets the parent queue where the error occurred.
        /// </summary>
        public WFQueue Queue { get; private set; }

        /// <summary>
        /// Gets the adhoc task associated with the error.
        /// </summary>
        public WFTaskList AdhocTask { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs while trying to copy a life cycle.
    /// </summary>
    public class CopyLifeCycleException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the CopyLifeCycleException object.
        /// </summary>
        /// <param name="lifeCycle">The life cycle that was being copied.</param>
        /// <param name="innerException">
        /// The underlying exception that caused this CopyLifeCycleException to be thrown
        /// </param>
        public CopyLifeCycleException(WFLifeCycle lifeCycle, Exception innerException)
            : base("Failed to copy life cycle", innerException)
        {
            // The message is fixed and not localized. The real cause is kept in InnerException.
            LifeCycle = lifeCycle;
        }

        /// <summary>
        /// Gets the life cycle that was being copied.
        /// </summary>
        public WFLifeCycle LifeCycle { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs during an Eis save primarily if resources are not available.
    /// </summary>
    public class EISException
    {
    }

    /// <summary>
    /// Represents an error that occurs during a repository save.
    /// </summary>
    public class RepositorySaveException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the RepositorySaveException object.
        /// </summary>
        /// <param name="message">A message describing the exception.</param>
        public RepositorySaveException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Represents having more than one schema root of the same type.
    /// </summary>
    public class MultipleSchemaRootException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the MultipleSchemaRootException object.
        /// </summary>
        /// <param name="msg">The error message.</param>
        public MultipleSchemaRootException(string msg) : base(msg) { }
    }

    /// <summary>
    /// Thrown when an Administration Console user does not have
    /// permission to create, edit, or delete a repository item.
    /// </summary>   
    public class InsufficientPermissionException : Exception
    {
        /// <summary>
        /// Creates an InsufficientPermissionException with the given
        /// error message.
        /// </summary>
        /// <param name="message">The message explaining the exception to provide to the end user.</param>
        public InsufficientPermissionException(string message) : base(message) { }
    }

    /// <summary>
    /// Represents an error that occurs when the life cycle configuration locking password is invalid
    /// </summary>
    [Serializable]
    public class InvalidLifeCycleConfigLockingPasswordException : MeldanixException
    {
        /// <summary>
        /// Initializes a new instance of the InvalidLifeCycleConfigLockingPasswordException.
        /// </summary>
        /// <param name="innerException">The inner exception, which can be null.</param>
        public InvalidLifeCycleConfigLockingPasswordException(Exception innerException = null)
            : base("Invalid life cycle configuration locking password", "INVALID_LC_CONFIG_LOCKING_PASSWORD", innerException, 0L) { }
    }

    /// <summary>
    /// Represents an error that occurs when trying to check out a mobile app that isn't a draft.
    /// </summary>
    [Serializable]
    public class MobileAppIsNotDraftException : MeldanixException
    {
        /// <summary>
        /// Gets or sets the ID of the mobile app.
        /// </summary>
        public long AppID { get; set; }

        /// <summary>
        /// Initializes a new instance of the MobileAppIsNotDraftException.
        /// </summary>
        /// <param name="mobileAppID">The ID of the mobile app being checked out.</param>
        /// <param name="innerException">The inner exception, which can be null.</param>
        public MobileAppIsNotDraftException(long mobileAppID, Exception innerException = null)
            : base(Meldanix.Localization.Strings.GetString("STR_OS_WV_CHECKOUT_FAILED_APP_NOT_DRAFT"), "MOBILE_APP_NOT_DRAFT", innerException, 0L)
        {
            // The message is localized when the exception is created, and the error code is a
            // fixed string.
            AppID = mobileAppID;
        }
    }

    /// <summary>
    /// Represents an error that occurs when there are no license available locally for the repository
    /// to start up.
    /// </summary>
    public class NoLicenseAvailableForRepositoryException : MeldanixException
    {
        /// <summary>
        /// Initializes a new instance of the NoLicenseAvailableForRepositoryException object.
        /// </summary>
        public NoLicenseAvailableForRepositoryException()
            : base("There are no licenses for any of the products enabled in the studio.", "NO_LICENSE_FOR_REPOSITORY", 0L)
        { }
    }

    /// <summary>
    /// Represents an error that occurs while trying to reload the repository with unsaved changes
    /// </summary>
    public class RefreshUnsavedChangesException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the RefreshUnsavedChangesException object.
        /// </summary>
        public RefreshUnsavedChangesException() : base(Meldanix.Localization.Strings.GetString("STR_RC_WFMODELER_YOU_HAVE_UNSAVED_CHANGES_IN_THE_REPOSITORY"))
        {

        }
    }

    /// <summary>
    /// Thrown when an Administration Console user unsuccessfully secures a lock for a
    /// repository item.
    /// </summary>   
    [Serializable]
    public class RepositoryItemLockException : MeldanixException
    {
        /// <summary>
        /// Creates a RepositoryItemLockException with no specific data.
        /// </summary>
        [Obsolete]
        public RepositoryItemLockException()
        {
        }

        /// <summary>
        /// Creates a RepositoryItemLockException with the given item information.
        /// </summary>
        /// <param name="itemType">The item type of the item the user attempted to lock.</param>
        /// <param name="databaseID">The database ID of the item the user attempted to lock.</param>
        /// <param name="innerException">The underlying exception that caused this RepositoryItemLockException to be thrown</param>
        public RepositoryItemLockException(RepositoryItemType itemType, long databaseID, Exception innerException = null) : base(GetMessage(itemType, databaseID), string.Format("Failed to lock new notification [{0}] ", databaseID), innerException, 0L)
        {
            // GetMessage ignores itemType, and the same text is also passed as the second base
            // argument. The message always speaks of a notification, whatever the item type.
            ItemType = itemType;
            DatabaseID = databaseID;
        }

        /// <summary>
        /// The item type of the item the user attempted to lock.
        /// </summary>
        public RepositoryItemType ItemType { get; set; }

        /// <summary>
        /// The database ID of the item the user attempted to lock.
        /// </summary>
        public long DatabaseID { get; set; }

        private static string GetMessage(RepositoryItemType itemType, long databaseID)
        {
            return string.Format("Failed to lock new notification [{0}] ", databaseID);
        }
    }

    /// <summary>
    /// Represents an error that occurs while trying to obtain a repository item which no longer exists
    /// </summary>
    [Serializable]
    public class RepositoryItemNotFoundException : MeldanixException
    {
        /// <summary>
        /// Initializes a new instance of the RepositoryItemNotFoundException object.
        /// </summary>
        [Obsolete]
        public RepositoryItemNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RepositoryItemNotFoundException object.
        /// </summary>
        /// <param name="itemType">The type of the repository item not being found</param>
        /// <param name="databaseID">The database ID of the requested item</param>
        /// <param name="innerException">The underlying exception that caused this RepositoryItemNotFoundException to be thrown</param>
        public RepositoryItemNotFoundException(RepositoryItemType itemType, long databaseID, Exception innerException = null)
            : base(GetMessage(itemType, databaseID), "REPOSITORY_ITEM_DOES_NOT_EXIST", innerException, 0L)
        {
            ItemType = itemType;
            DatabaseID = databaseID;
        }

        /// <summary>
        /// The type of the repository item not being found
        /// </summary>
        public RepositoryItemType ItemType { get; set; }

        /// <summary>
        /// The database ID of the requested item
        /// </summary>
        public long DatabaseID { get; set; }

        private static string GetMessage(RepositoryItemType itemType, long databaseID)
        {
            // The item type is localized into the message so the user can see what kind of item is
            // missing.
            return Meldanix.Localization.Strings.GetString("STR_RC_FAILED_TO_GET_REPOSITORY_ITEM_IT_MAY_BE_DELETED", itemType.ToLocalizedString(), databaseID);
        }
    }

    /// <summary>
    /// Represents an error that occurs while trying to add or remove an item from a selected queue that
    /// already contains the item.
    /// </summary>
    public class RuleAlreadyInTaskListException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the RuleAlreadyInTaskListException object.
        /// </summary>
        /// <param name="parentTaskList">The parent task list where the error occurred.</param>
        /// <param name="rule">The rule associated with the error.</param>
        public RuleAlreadyInTaskListException(WFTaskList parentTaskList, WFRule rule)
        {
            ParentTaskList = parentTaskList;
            Rule = rule;
        }

        /// <summary>
        /// Gets the parent task list where the error occurred.
        /// </summary>
        public WFTaskList ParentTaskList { get; private set; }

        /// <summary>
        /// Gets the rule associated with the error.
        /// </summary>
        public WFRule Rule { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs while trying to add or remove an item from a selected queue that
    /// already contains the item.
    /// </summary>
    public class TaskListAlreadyInTaskListException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the TaskListAlreadyInTaskListException object.
        /// </summary>
        /// <param name="parentTaskList">The parent task list where the error occurred.</param>
        /// <param name="taskList">The task list associated with the error.</param>
        public TaskListAlreadyInTaskListException(WFTaskList parentTaskList, WFTaskList taskList)
        {
            ParentTaskList = parentTaskList;
            TaskList = taskList;
        }

        /// <summary>
        /// Gets the parent task list where the error occurred.
        /// </summary>
        public WFTaskList ParentTaskList { get; private set; }

        /// <summary>
        /// Gets the task list associated with the error.
        /// </summary>
        public WFTaskList TaskList { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs while trying to add a timer to a selected queue that
    /// already contains the queue.
    /// </summary>
    public class TimerAlreadyInQueueException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the TimerAlreadyInQueueException object.
        /// </summary>
        /// <param name="queue">The parent queue where the error occurred.</param>
        /// <param name="timer">The timer associated with the error.</param>
        public TimerAlreadyInQueueException(WFQueue queue, WFTimer timer)
        {
            // Queue and Timer are not checked for null.
            Queue = queue;
            Timer = timer;
        }

        /// <summary>
        /// Gets the parent queue where the error occurred.
        /// </summary>
        public WFQueue Queue { get; private set; }

        /// <summary>
        /// Gets the timer associated with the error.
        /// </summary>
        public WFTimer Timer { get; private set; }
    }

    /// <summary>
    /// Represents an error that occurs when a deadlock is found.
    /// </summary>
    public class TPSUserScriptDeadlockFoundException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the TPSUserScriptDeadlockFoundException object.
        /// </summary>
        public TPSUserScriptDeadlockFoundException()
            : base(Meldanix.Localization.Strings.GetString("STR_RC_AA_ERROR_DEADLOCK_FOUND"))
        {
        }
    }

    /// <summary>
    /// Represents an error that occurs when the life cycle configuration locking password is invalid
    /// </summary>
    [Serializable]
    public class UnsupportedLifeCycleConfigurationLockingPasswordException : MeldanixException
    {
        /// <summary>
        /// Initializes a new instance of the UnsupportedLifeCycleConfigurationLockingPasswordException.
        /// </summary>
        /// <param name="innerException">The inner exception, which can be null.</param>
        public UnsupportedLifeCycleConfigurationLockingPasswordException(Exception innerException = null)
            : base("Unsupported life cycle configuration locking password format", "UNSUPPORTED_LC_CONFIG_LOCKING_PASSWORD_FORMAT", innerException, 0L) { }
    }

    /// <summary>
    /// Represents an error that occurs while trying to add a webapi task to a selected queue that
    /// already contains the queue.
    /// </summary>
    public class WebAPITaskAlreadyIInQueueException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the WebAPITaskAlreadyIInQueueException object.
        /// </summary>
        /// <param name="queue">The parent queue where the error occurred.</param>
        /// <param name="webAPITask">The web api task associated with the error.</param>
        public WebAPITaskAlreadyIInQueueException(WFQueue queue, WFTaskList webAPITask)
        {
            // No base message is passed. The class name itself contains a doubled I, and it is
            // public, so renaming it would break callers.
            Queue = queue;
            WebAPITask = webAPITask;
        }

        /// <summary>
        /// Gets the parent queue where the error occurred.
        /// </summary>
        public WFQueue Queue { get; private set; }

        /// <summary>
        /// Gets the web api task associated with the error.
        /// </summary>
        public WFTaskList WebAPITask { get; private set; }
    }
}
