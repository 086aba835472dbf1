/*
 * Wraps one eismbmsgproject data row as a repository item for a messaging project. It exposes the
 * row's columns as bindable properties, and several of them have two views. Retention columns are
 * stored in seconds and also shown in whole days. Timeout columns are stored in seconds and also
 * shown in minutes. Archive, delete and purge modes are derived from sentinel values in the
 * seconds columns rather than stored separately. Message types hang under the project through the
 * repository's relationship manager, and attaching or detaching them raises one shared event. Any
 * edit to an existing project becomes an update command, and a refresh after a namespace change
 * flags the child message types' operations for a schema change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Commands.EISMessaging;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Common;
namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The base class is given the project-number column and the project-name column. Every
    /// property below reads or writes the inherited dataObject row, and notifications go through
    /// the argument objects declared in BindingEventArgs.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISMsgProject)]
    [System.Runtime.InteropServices.Guid("6A7A59C9-FDFC-4587-B6F1-475FCF3D6DDE")]
    public class EISMessagingProject : RepositoryItem<eismbmsgproject>
    {
        #region "Init Code"
        /// <summary>
        /// 86,400 seconds per day. The day properties divide the stored seconds by this, and the
        /// mode setters use it as the smallest "after N days" value.
        /// </summary>
        private const long NUM_SECONDS_PER_DAY = 24 * 60 * 60;
        /// <summary>
        /// Used by every minute property to convert to and from the stored seconds.
        /// </summary>
        private const long NUM_SECONDS_PER_MINUTE = 60;
        /// <summary>
        /// Holds the namespace value from just before the latest change that differed ignoring
        /// case. It is null until such a change happens, and nothing in this class clears it.
        /// </summary>
        private string _oldNameSpace;

        /// <summary>
        /// Marking this Obsolete with error set to true makes any direct call a compile error.
        /// Instances come from RepositoryItemFactory.CreateAsync, as in CreateAsync below.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISMessagingProject(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismbmsgproject.Columns.EISMSGPROJECTNUM, eismbmsgproject.Columns.EISMSGPROJECTNAME)
        {
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// Once any namespace set has differed ignoring case, this stays true. Each such set leaves
        /// the current value different from _oldNameSpace, and a later case-only edit leaves
        /// _oldNameSpace alone. For example, "Ns" to "Other" records "Ns", and a later set to "ns"
        /// records "Other", so the result is true both times.
        /// </summary>
        public bool HasNameSpaceChanged
        {
            get
            {
                return _oldNameSpace != null &&
                       !string.Equals (NameSpace, _oldNameSpace, StringComparison.InvariantCultureIgnoreCase);
            }
        }
        public string NameSpace
        {
            get { return dataObject.eisgwnamespace; }
            set
            {
                // The previous value is recorded only for changes that differ ignoring case. The
                // write that follows compares with CurrentCulture, so a case-only edit such as
                // "ns" to "NS" is still stored but does not count as a namespace change.
                if ( ! string.Equals( dataObject.eisgwnamespace, value, StringComparison.InvariantCultureIgnoreCase ) )
                {
                    _oldNameSpace = dataObject.eisgwnamespace;
                }
                SetDataObjectProperty(dataObject.eisgwnamespace, value, StringComparison.CurrentCulture, str => dataObject.eisgwnamespace = str, BindingEventArgs.NameSpace);
            }
        }
        public string ProjectName
        {
            get
            {
                return dataObject.eismsgprojectname;
            }
            set
            {
                SetDataObjectProperty(dataObject.eismsgprojectname, value, StringComparison.CurrentCulture, str => dataObject.eismsgprojectname = str, BindingEventArgs.EISMessagingProjectName);
            }
        }
        
        /// <summary>
        /// No mode column exists. A stored 0 means Immediate, and any other value, negatives
        /// included, reads as AfterNumDays.
        /// </summary>
        public ArchiveTypeEnum ArchiveType
        {
            get
            {
                if (dataObject.archiveafternumsecs == 0)
                {
                    return ArchiveTypeEnum.Immediate;
                }
                return ArchiveTypeEnum.AfterNumDays;
            }
            set
            {
                // The new value starts from the current seconds, so a mode that is already in
                // force keeps its stored period. Immediate forces 0. AfterNumDays lifts anything
                // below one day to 86,400: 0 or 3,600 becomes 86,400, while 172,800 (two days)
                // stays. An undefined enum value writes the current value back.
                long newVal = dataObject.archiveafternumsecs;
                switch (value)
                {
                    case ArchiveTypeEnum.Immediate:
                        newVal = 0;
                        break;
                    case ArchiveTypeEnum.AfterNumDays:
                        if (dataObject.archiveafternumsecs < NUM_SECONDS_PER_DAY)
                        {
                            newVal = NUM_SECONDS_PER_DAY;
                        }
                        break;
                }
                // The mode and the day count read the same column, so when SetDataObjectProperty
                // returns true for the mode notification, listeners bound to the day count are
                // told as well.
                if (SetDataObjectProperty(dataObject.archiveafternumsecs, newVal, i => dataObject.archiveafternumsecs = i, BindingEventArgs.ArchiveAfterNumDaysType))
                    OnPropertyChanged(BindingEventArgs.ArchiveAfterNumDays);
            }
        }
        /// <summary>
        /// These numbers are not what is stored; the mapping to 0 or a positive seconds value lives
        /// in ArchiveType.
        /// </summary>
        public enum ArchiveTypeEnum
        {
            Immediate = 0,
            AfterNumDays = 1,
        }
        /// <summary>
        /// A raw seconds write can flip the derived mode, for example from 86,400 to 0 turns
        /// AfterNumDays into Immediate, so the mode notification follows a reported change.
        /// </summary>
        public long ArchiveAfterNumSecs
        {
            get
            {
                return dataObject.archiveafternumsecs;
            }
            set
            {
                if (SetDataObjectProperty(dataObject.archiveafternumsecs, value, i => dataObject.archiveafternumsecs = i, BindingEventArgs.ArchiveAfterNumDays))
                    OnPropertyChanged(BindingEventArgs.ArchiveAfterNumDaysType);                
            }
        }
        /// <summary>
        /// Integer division drops part days: 129,600 seconds (1.5 days) reads as 1. Setting 2
        /// stores 172,800 through ArchiveAfterNumSecs, so both of its notifications still fire.
        /// </summary>
        public long ArchiveAfterNumDays
        {
            get
            {
                return ArchiveAfterNumSecs / NUM_SECONDS_PER_DAY;
            }
            set
            {
                ArchiveAfterNumSecs = value * NUM_SECONDS_PER_DAY;
            }
        }
        /// <summary>
        /// The column carries three meanings: -1 is AfterSuccess, 0 is Never, and any other value,
        /// including other negatives or a positive value below one day, is AfterNumDays.
        /// </summary>
        public DeleteMessageBytesTypeEnum DeleteMessageBytesType
        {
            get
            {
                if (dataObject.deleteafternumsecs == -1)
                {
                    return DeleteMessageBytesTypeEnum.AfterSuccess;
                }
                if (dataObject.deleteafternumsecs == 0)
                {
                    return DeleteMessageBytesTypeEnum.Never;
                }
                return DeleteMessageBytesTypeEnum.AfterNumDays;
            }
            set
            {
                // The cases mirror ArchiveType, with -1 added for AfterSuccess. Switching from
                // AfterSuccess to AfterNumDays sees -1 as below one day and stores 86,400.
                long newVal = dataObject.deleteafternumsecs;
                switch (value)
                {
                    case DeleteMessageBytesTypeEnum.AfterSuccess:
                        newVal = -1;
                        break;
                    case DeleteMessageBytesTypeEnum.Never:
                        newVal = 0;
                        break;
                    case DeleteMessageBytesTypeEnum.AfterNumDays:
                        if (dataObject.deleteafternumsecs < NUM_SECONDS_PER_DAY)
                        {
                            newVal = NUM_SECONDS_PER_DAY;
                        }
                        break;
                }
                if (SetDataObjectProperty(dataObject.deleteafternumsecs, newVal, i => dataObject.deleteafternumsecs = i, BindingEventArgs.DeleteMessageBytesType))
                    OnPropertyChanged(BindingEventArgs.DeleteAfterNumDays);                
            }
        }
        /// <summary>
        /// Unlike the stored sentinels, AfterSuccess is 1 here while the column holds -1, so enum
        /// values must not be written to the column directly.
        /// </summary>
        public enum DeleteMessageBytesTypeEnum
        {
            Never = 0,
            AfterSuccess = 1,
            AfterNumDays = 2,
        }
        /// <summary>
        /// The getter reports 0 for every mode except AfterNumDays, which keeps the -1 sentinel out
        /// of day arithmetic. The setter writes the raw value, so setting 0 or -1 changes the mode
        /// to Never or AfterSuccess; that is why the mode notification is raised.
        /// </summary>
        public long DeleteAfterNumSecs
        {
            get
            {
                if (DeleteMessageBytesType != DeleteMessageBytesTypeEnum.AfterNumDays)
                {
                    return 0;
                }
                return dataObject.deleteafternumsecs;
            }
            set
            {
                if (SetDataObjectProperty(dataObject.deleteafternumsecs, value, i => dataObject.deleteafternumsecs = i, BindingEventArgs.DeleteAfterNumDays))
                    OnPropertyChanged(BindingEventArgs.DeleteMessageBytesType);                
            }
        }
        /// <summary>
        /// Reads through DeleteAfterNumSecs, so AfterSuccess and Never both show 0 days. Setting 0
        /// days stores 0, which switches the mode to Never.
        /// </summary>
        public long DeleteAfterNumDays
        {
            get
            {
                return DeleteAfterNumSecs / NUM_SECONDS_PER_DAY;
            }
            set
            {
                DeleteAfterNumSecs = value * NUM_SECONDS_PER_DAY;
            }
        }
        /// <summary>
        /// Same scheme as ArchiveType: 0 is Never and anything else is AfterNumDays.
        /// </summary>
        public PurgeTypeEnum PurgeType
        {
            get
            {
                if (dataObject.purgeafternumsecs == 0)
                {
                    return PurgeTypeEnum.Never;
                }
                return PurgeTypeEnum.AfterNumDays;
            }
            set
            {
                // As with archiving, an existing period of at least one day is kept when
                // AfterNumDays is chosen, and anything shorter becomes 86,400.
                long newVal = dataObject.purgeafternumsecs;
                switch (value)
                {
                    case PurgeTypeEnum.Never:
                        newVal = 0;
                        break;
                    case PurgeTypeEnum.AfterNumDays:
                        if (dataObject.purgeafternumsecs < NUM_SECONDS_PER_DAY)
                        {
                            newVal = NUM_SECONDS_PER_DAY;
                        }
                        break;
                }
                if (SetDataObjectProperty(dataObject.purgeafternumsecs, newVal, i => dataObject.purgeafternumsecs = i, BindingEventArgs.PurgeAfterNumDaysType))
                    OnPropertyChanged(BindingEventArgs.PurgeAfterNumDays);                
            }
        }
        public enum PurgeTypeEnum
        {
            Never = 0,
            AfterNumDays = 1,
        }
        /// <summary>
        /// A raw write that crosses 0 switches PurgeType, so the mode notification follows a
        /// reported change.
        /// </summary>
        public long PurgeAfterNumSecs
        {
            get
            {
                return dataObject.purgeafternumsecs;
            }
            set
            {
                if (SetDataObjectProperty(dataObject.purgeafternumsecs, value, i => dataObject.purgeafternumsecs = i, BindingEventArgs.PurgeAfterNumDays))
                    OnPropertyChanged(BindingEventArgs.PurgeAfterNumDaysType);                
            }
        }
        /// <summary>
        /// Truncates like ArchiveAfterNumDays: 100,000 seconds reads as 1 day.
        /// </summary>
        public long PurgeAfterNumDays
        {
            get
            {
                return PurgeAfterNumSecs / NUM_SECONDS_PER_DAY;
            }
            set
            {
                PurgeAfterNumSecs = value * NUM_SECONDS_PER_DAY;
            }
        }
        /// <summary>
        /// Stored as is, with no range applied by this class.
        /// </summary>
        public long RetryCount
        {
            get
            {
                return dataObject.errorretrycount;
            }
            set
            {
                SetDataObjectProperty(dataObject.errorretrycount, value, i => dataObject.errorretrycount = i, BindingEventArgs.RetryCount);
            }
        }
        /// <summary>
        /// BindingEventArgs.RetryTimeout names this seconds property, and the minute view below
        /// raises no notification of its own.
        /// </summary>
        public long RetryTimeoutSeconds
        {
            get
            {
                return dataObject.errortimeoutsecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.errortimeoutsecs, value, i => dataObject.errortimeoutsecs = i, BindingEventArgs.RetryTimeout);
            }
        }
        /// <summary>
        /// Integer division truncates, so 90 seconds reads as 1 minute. Setting 2 minutes stores
        /// 120 seconds through RetryTimeoutSeconds.
        /// </summary>
        public long RetryTimeoutMinutes
        {
            get
            {
                return RetryTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                RetryTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;
            }
        }
        /// <summary>
        /// Stored as is in denyafternumerrors.
        /// </summary>
        public long DenyAfterNumErrors
        {
            get
            {
                return dataObject.denyafternumerrors;
            }
            set
            {
                SetDataObjectProperty(dataObject.denyafternumerrors, value, i => dataObject.denyafternumerrors = i, BindingEventArgs.DenyAfterNumErrors);
            }
        }
        /// <summary>
        /// Seconds column, paired with the minute view below in the same way as
        /// RetryTimeoutSeconds.
        /// </summary>
        public long DenyTimeoutSeconds
        {
            get
            {
                return dataObject.denytimeoutsecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.denytimeoutsecs, value, i => dataObject.denytimeoutsecs = i, BindingEventArgs.DenyTimeout);
            }
        }
        /// <summary>
        /// 150 seconds reads as 2 minutes. Writes go through DenyTimeoutSeconds and its
        /// notification.
        /// </summary>
        public long DenyTimeoutMinutes
        {
            get
            {
                return DenyTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                DenyTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;
            }
        }
        /// <summary>
        /// Seconds column unsentmsgtosecs; the minute view converts with the same truncating
        /// division.
        /// </summary>
        public long UnsentMsgTimeoutSeconds
        {
            get
            {
                return dataObject.unsentmsgtosecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.unsentmsgtosecs, value, i => dataObject.unsentmsgtosecs = i, BindingEventArgs.UnsentMsgTimeout);
            }
        }
        /// <summary>
        /// Reads truncate, for example 59 seconds shows as 0 minutes. Writes multiply by 60.
        /// </summary>
        public long UnsentMsgTimeoutMinutes
        {
            get
            {
                return UnsentMsgTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                UnsentMsgTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;
            }
        }
        /// <summary>
        /// Seconds column inprogressmsgtosecs, exposed in minutes by the next property.
        /// </summary>
        public long InprogressMsgTimeoutSeconds
        {
            get
            {
                return dataObject.inprogressmsgtosecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.inprogressmsgtosecs, value, i => dataObject.inprogressmsgtosecs = i, BindingEventArgs.InprogressMsgTimeout);
            }
        }
        /// <summary>
        /// Same minute conversion as the other timeouts; notification comes from
        /// InprogressMsgTimeoutSeconds.
        /// </summary>
        public long InprogressMsgTimeoutMinutes
        {
            get
            {
                return InprogressMsgTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                InprogressMsgTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;
            }
        }
        /// <summary>
        /// Seconds column pendcompletemsgtosecs, exposed in minutes by the next property.
        /// </summary>
        public long PendingCompleteMsgTimeoutSeconds
        {
            get
            {
                return dataObject.pendcompletemsgtosecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.pendcompletemsgtosecs, value, i => dataObject.pendcompletemsgtosecs = i, BindingEventArgs.PendingCompleteMsgTimeout);
            }
        }
        /// <summary>
        /// Same truncating minute conversion; writes go through the seconds setter.
        /// </summary>
        public long PendingCompleteMsgTimeoutMinutes
        {
            get
            {
                return PendingCompleteMsgTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                PendingCompleteMsgTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;
            }
        }
        /// <summary>
        /// This property is backed by the consumerofflinetosecs column and notifies under
        /// BindingEventArgs.WarningTimeout.
        /// </summary>
        public long WarningTimeoutSeconds
        {
            get
            {
                return dataObject.consumerofflinetosecs;
            }
            set
            {
                SetDataObjectProperty(dataObject.consumerofflinetosecs, value, i => dataObject.consumerofflinetosecs = i, BindingEventArgs.WarningTimeout);
            }
        }
        /// <summary>
        /// Minute view of consumerofflinetosecs, built the same way as the other timeouts.
        /// </summary>
        public long WarningTimeoutMinutes
        {
            get
            {
                return WarningTimeoutSeconds / NUM_SECONDS_PER_MINUTE;
            }
            set
            {
                WarningTimeoutSeconds = value * NUM_SECONDS_PER_MINUTE;

            }
        }
        /// <summary>
        /// Passes the value straight through to the wverrorappid column.
        /// </summary>
        public long WVErrorAppID
        {
            get
            {
                return dataObject.wverrorappid;
            }
            set
            {
                SetDataObjectProperty(dataObject.wverrorappid, value, i => dataObject.wverrorappid = i, BindingEventArgs.WVErrorAppID);
            }
        }
        /// <summary>
        /// Passes the value straight through to the wverrorclassid column.
        /// </summary>
        public long WVErrorClassID
        {
            get
            {
                return dataObject.wverrorclassid;
            }
            set
            {
                SetDataObjectProperty(dataObject.wverrorclassid, value, i => dataObject.wverrorclassid = i, BindingEventArgs.WVErrorClassID);
            }
        }
        /// <summary>
        /// Each Is...Set property tests one bit of the flags column through FlagUtility and has no
        /// setter. Bits change only by writing MessagingProjectFlagValue.
        /// </summary>
        public bool IsJITMsgCreateSet
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, EISMessagingProjectFlags.Mp_JITMessage);
            }
        }
        public bool IsOrderedDeliverySet
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, EISMessagingProjectFlags.Mp_OrderedDelivery);
            }
        }
        public bool IsDeactivateAllSet
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.flags, EISMessagingProjectFlags.Mp_DeactivateAll);
            }
        }
        /// <summary>
        /// The setter replaces the whole flag word. It then always raises a change for
        /// IsDeactivateAllSet, even when the value was unchanged, and IsJITMsgCreateSet and
        /// IsOrderedDeliverySet are not named here.
        /// </summary>
        public long MessagingProjectFlagValue
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                SetDataObjectProperty(dataObject.flags, value, i => dataObject.flags = i, BindingEventArgs.MessagingProjectFlagValue);
                OnPropertyChanged("IsDeactivateAllSet");
            }
        }
        /// <summary>
        /// Asks the relationship manager whether anything is linked under the MessagingType key,
        /// without loading the children.
        /// </summary>
        public async Task<bool> HasEISMessageTypesAsync(CancellationToken cancellation)
        {
            return await Repository.RelationshipManager.HasAnyChildrenAsync(this, RelationshipKeys.EIS.MessagingProject.MessagingType, cancellation);
        }
        /// <summary>
        /// Stored as is in onerrorscriptid.
        /// </summary>
        public long OnErrorScriptID
        {
            get
            {
                return dataObject.onerrorscriptid;
            }
            set
            {
                SetDataObjectProperty(dataObject.onerrorscriptid, value, i => dataObject.onerrorscriptid = i, BindingEventArgs.OnErrorScriptID);
            }
        }
        /// <summary>
        /// Stored as is in onerrordoctypeid.
        /// </summary>
        public long OnErrorDoctypeID
        {
            get
            {
                return dataObject.onerrordoctypeid;
            }
            set
            {
                SetDataObjectProperty(dataObject.onerrordoctypeid, value, i => dataObject.onerrordoctypeid = i, BindingEventArgs.OnErrorDoctypeID);
            }
        }
        /// <summary>
        /// Synchronous read of the same relationship that GetEISMessageTypesAsync reads.
        /// OnRepositoryItemRefreshedOverrideAsync uses this form.
        /// </summary>
        public IEnumerable<EISMessagingType> EISMessageTypes
        {
            get
            {
                return Repository.RelationshipManager.GetChildren<EISMessagingType>(this, RelationshipKeys.EIS.MessagingProject.MessagingType );
            }
        }
        /// <summary>
        /// Returns the relationship manager's task directly instead of awaiting it.
        /// </summary>
        public Task< IEnumerable <EISMessagingType>> GetEISMessageTypesAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<EISMessagingType>(this, RelationshipKeys.EIS.MessagingProject.MessagingType, cancellation);

        }

        /// <summary>
        /// Only EIS_MessageTypes yields anything. Every other relationship type gets an empty
        /// sequence, not null.
        /// </summary>
        public override  async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            IEnumerable<IRepositoryItem> relatedItems = Enumerable.Empty<IRepositoryItem>();
            if (relationshipType == RepositoryItemRelationshipType.EIS_MessageTypes)
            {
                relatedItems = await  GetEISMessageTypesAsync(cancellation);
            }

            return relatedItems;
        }

        #endregion

        #region "Events"
        /// <summary>
        /// Looks up the manager on each access by the id registered in EventTypes.
        /// AttachEISMessageTypeAsync and DetachEISMessageTypeAsync both fire it.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<MessageTypeEventArgs> MessageTypeAttachedDetachedEvent => GetEventManager<MessageTypeEventArgs>(EventTypes.MessageTypeAttachedDetached);

        /// <summary>
        /// The id is obtained once, when this nested class is first used, and serves as the key for
        /// GetEventManager.
        /// </summary>
        static class EventTypes
        {
            public static readonly int MessageTypeAttachedDetached = RegisterRepositoryItemEvent();
        }
        #endregion
        
        #region "BindingEventArgs"
        /// <summary>
        /// Each argument is built once from a property expression, so it names the property in the
        /// lambda. The retention arguments name the day and mode properties, and the timeout
        /// arguments name the seconds properties.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs() { }
            public static readonly PropertyChangedEventArgs EISMessagingProjectName = PropertyHelper.CreateEventArg<EISMessagingProject, string>(o => o.ProjectName);
            public static readonly PropertyChangedEventArgs NameSpace = PropertyHelper.CreateEventArg<EISMessagingProject, string>(o => o.NameSpace);
            public static readonly PropertyChangedEventArgs ArchiveAfterNumDays = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.ArchiveAfterNumDays);
            public static readonly PropertyChangedEventArgs ArchiveAfterNumDaysType = PropertyHelper.CreateEventArg<EISMessagingProject, ArchiveTypeEnum>(o => o.ArchiveType);
            public static readonly PropertyChangedEventArgs DeleteAfterNumDays = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.DeleteAfterNumDays);
            public static readonly PropertyChangedEventArgs DeleteMessageBytesType = PropertyHelper.CreateEventArg<EISMessagingProject, DeleteMessageBytesTypeEnum>(o => o.DeleteMessageBytesType);
            public static readonly PropertyChangedEventArgs PurgeAfterNumDays = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.PurgeAfterNumDays);
            public static readonly PropertyChangedEventArgs PurgeAfterNumDaysType = PropertyHelper.CreateEventArg<EISMessagingProject, PurgeTypeEnum>(o => o.PurgeType);
            public static readonly PropertyChangedEventArgs RetryCount = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.RetryCount);
            public static readonly PropertyChangedEventArgs RetryTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.RetryTimeoutSeconds);
            public static readonly PropertyChangedEventArgs DenyAfterNumErrors = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.DenyAfterNumErrors);
            public static readonly PropertyChangedEventArgs DenyTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.DenyTimeoutSeconds);
            public static readonly PropertyChangedEventArgs UnsentMsgTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.UnsentMsgTimeoutSeconds);
            public static readonly PropertyChangedEventArgs InprogressMsgTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.InprogressMsgTimeoutSeconds);
            public static readonly PropertyChangedEventArgs PendingCompleteMsgTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.PendingCompleteMsgTimeoutSeconds);
            public static readonly PropertyChangedEventArgs WarningTimeout = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.WarningTimeoutSeconds);
            public static readonly PropertyChangedEventArgs MessagingProjectFlagValue = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.MessagingProjectFlagValue);
            public static readonly PropertyChangedEventArgs WVErrorAppID = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.WVErrorAppID);
            public static readonly PropertyChangedEventArgs WVErrorClassID = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.WVErrorClassID);
            public static readonly PropertyChangedEventArgs OnErrorScriptID = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.OnErrorScriptID);
            public static readonly PropertyChangedEventArgs OnErrorDoctypeID = PropertyHelper.CreateEventArg<EISMessagingProject, long>(o => o.OnErrorDoctypeID);
        }
        #endregion
        #region "Create, Delete, Query"
        /// <summary>
        /// Allocates a new project number, fills only the name and namespace on a fresh data row,
        /// and builds the item through the factory. It then marks it created and adds it to the
        /// repository; the cancellation token reaches only the factory call.
        /// </summary>
        internal static async Task<EISMessagingProject> CreateAsync(Repository repository, 
                                                                     string eisGWWebProjectName, 
                                                                     string eisGWNamespace, 
                                                                     Boolean createForCopy, 
                                                                     CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var dataObject = new eismbmsgproject
            {
                eismsgprojectnum = repository.AllocateNewID(RepositoryItemType.EISMsgProject),
                eismsgprojectname = eisGWWebProjectName,
                eisgwnamespace = eisGWNamespace
            };

            itemData.AddDataObject(dataObject);

            // Set on the item data before the factory runs, so the item is built with this
            // property already present.
            itemData.SetProperty("CanConfigure", true);
            var eisMessagingProject = await RepositoryItemFactory.CreateAsync<EISMessagingProject>(repository, RepositoryItemType.EISMsgProject, itemData, cancellation);
            // OnCreated runs on the new item before AddRepositoryItemAsync.
            eisMessagingProject.OnCreated();

            await repository.AddRepositoryItemAsync(eisMessagingProject);

            return eisMessagingProject;
        }

        /// <summary>
        /// Removes the project's message types first and then the project.
        /// </summary>
        internal static async Task DeleteAsync(EISMessagingProject eisMessagingProject)
        {
            var repo = eisMessagingProject.Repository;
            //Remove all messagetypes
            var messageTypesToRemove = eisMessagingProject.GetDecendants().ToArray();
            foreach (var c in messageTypesToRemove)
            {
                // Descendants of any other type are skipped and not removed here.
                if (c.RepositoryItemType == RepositoryItemType.EISMsgType)
                    await repo.RemoveRepositoryItemAsync(c);
            };

            //Remove this EISMsgProject
            await repo.RemoveRepositoryItemAsync(eisMessagingProject);
        }
        public static async Task<RepositoryItemList<EISMessagingProject>> GetEISMessagingProjectsAsync(Repository repository, CancellationToken cancellation)
        {
            return await repository.GetAllItemsAsync<EISMessagingProject>(RepositoryItemType.EISMsgProject, cancellation);
        }
        /// <summary>
        /// Looks the project up by its item ID; the result is whatever TryGetRepositoryItemAsync
        /// returns.
        /// </summary>
        public static async Task< EISMessagingProject> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return await repository.TryGetRepositoryItemAsync<EISMessagingProject>(id, cancellation);
        }
        /// <summary>
        /// A null name returns null without querying the repository.
        /// </summary>
        public static async Task<EISMessagingProject> FromNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            if (name == null)
                return null;

            return await repository.TryGetFirstItemAsync<EISMessagingProject>(name, RepositoryItemType.EISMsgProject, cancellation);
        }
        
        /// <summary>
        /// Returns ProjectName, which is null if the name column is unset.
        /// </summary>
        public override string ToString()
        {
            return ProjectName;
        }
        /// <summary>
        /// The message type must already point back to this project, compared with !=, before the
        /// link is added. The event fires only after both checks pass.
        /// </summary>
        internal async Task AttachEISMessageTypeAsync(EISMessagingType eisMessageType)
        {
            if (eisMessageType.EISMessagingProject != this)
            {
                throw new Exception(Strings.Format("Message type {0} does not reference the project {1}", eisMessageType.Name, Name));
            }
            // TryAddChildAsync returning false is treated as an existing link and reported as a
            // duplicate.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, eisMessageType, RelationshipKeys.EIS.MessagingProject.MessagingType))
            {
                throw new Exception(Strings.Format("Duplicate Message type {0} cannot be inserted under the project {1}", eisMessageType.Name, Name));
            }
            await MessageTypeAttachedDetachedEvent.FireEventAsync(this, new MessageTypeEventArgs(this, eisMessageType));
        }

        /// <summary>
        /// No back-reference check is made here. The event fires only when RemoveChildAsync reports
        /// that a link was removed.
        /// </summary>
        internal async Task DetachEISMessageTypeAsync(EISMessagingType eisMessageType)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, eisMessageType, RelationshipKeys.EIS.MessagingProject.MessagingType))
            {
                throw new Exception($"Project {Name} does not contain the Message Type {eisMessageType.Name}");
            }
            await MessageTypeAttachedDetachedEvent.FireEventAsync(this, new MessageTypeEventArgs(this, eisMessageType));
        }
        #endregion
        #region "Commands"
        /// <summary>
        /// Every change to an existing project, whichever property changed, is turned into one
        /// UpdateEISMessagingProjectCommand carrying the change type and run through the
        /// repository.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateEISMessagingProjectCommand(this, changeType), cancellation);
        }
        #endregion

        #region "Static Helpers"

        /// <summary>
        /// With no matches the result is false, and with matches but no ignoreItem it is true.
        /// Otherwise it is true only if some match has a different ID: renaming project 5 to its
        /// own name finds only item 5 and returns false.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var testItems = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISMsgProject, cancellation);
            return testItems.Length > 0 && (ignoreItem == null || testItems.Any(o => o.ID != ignoreItem.ID));
        }
        #endregion

        /// <summary>
        /// Runs without a cancellation token. It checks for children first, so a project without
        /// message types skips the namespace check.
        /// </summary>
        protected override async Task OnRepositoryItemRefreshedOverrideAsync()
        {
            if (await HasEISMessageTypesAsync(CancellationToken.None))
            {
                if (HasNameSpaceChanged)
                {
                    // Each operation is flagged for a schema change. Message types without an
                    // operation are skipped, and because HasNameSpaceChanged stays true, later
                    // refreshes flag them again.
                    foreach (EISMessagingType messageType in EISMessageTypes)
                    {
                        if (messageType.EISMessagingOperation != null)
                        {
                            messageType.EISMessagingOperation.HasSchemaChanged = true;
                        }
                    }
                }

            }
        }
    }
}
