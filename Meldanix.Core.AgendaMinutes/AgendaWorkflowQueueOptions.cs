using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.AgendaMinutes
{
    /// <summary>
    /// Agenda Minutes Workflow Queue Options. Container for queue contents options
    /// </summary>
    public class AgendaWorkflowQueueOptions
    {
        /// <summary>
        /// Names and respective aliases of Agenda Roundtable tables
        /// </summary>
        public static class Tables
        {
            /// <summary>
            /// Two entries use the same "ammeeting" table with different aliases, so the target and
            /// assigned meetings can both be joined in one query.
            /// </summary>
            public static Table ItemData { get; } = new Table("itemdata", "itd");
            public static Table AgendaItem { get; } = new Table("amagendaitem", "agi");
            public static Table MeetingType { get; } = new Table("ammeetingtype", "mtt");
            public static Table StatusType { get; } = new Table("amaistatustype", "stt");
            public static Table UserGroup { get; } = new Table("usergroup", "urg");
            public static Table UserAccount { get; } = new Table("useraccount", "ura");
            public static Table AssignedMeeting { get; } = new Table("ammeeting", "amt");
            public static Table TargetMeeting { get; } = new Table("ammeeting", "tmt");
            public static Table MeetXAgendaItem { get; } = new Table("ammeetxagendaitem", "mxi");
        }

        /// <summary>
        /// The user visible column header display names for special columns
        /// </summary>
        public static class ColumnDisplayNames
        {
            public static string FormType = Strings.GetString("STR_FORM_TYPE");
            public static string QueueName = Strings.GetString("STR_RC_QUEUENAME");
            public static string LifeCycleName = Strings.GetString("STR_RC_LIFECYCLENAME");
        }

        /// <summary>
        /// Possible hard-coded values for special columns
        /// </summary>
        public static class ColumnConstantValues
        {
            public static string LegacyForm = Strings.GetString("STR_AM_LEGACY_FORM");
            public static string UnityForm = Strings.GetString("STR_RC_UNITY_FORM");
        }
        
        /// <summary>
        /// QueueItem Column unique identifier strings
        /// </summary>
        public static class PropertyNames
        {
            public const string ItemID = "ID";
            public const string ItemTitle = "Name";
            public const string MeetingType = "MT";
            public const string StatusType = "ST";
            public const string TargetMeetingTime = "TMT";
            public const string TargetMeetingName = "TMN";
            public const string AssignedMeetingTime = "AMT";
            public const string AssignedMeetingName = "AMN";
            public const string ItemOwner = "IO";
            public const string OwnerGroup = "OG";
            public const string FormType = "FT";
            public const string QueueName = "QueueName";
            public const string LifeCycleName = "LifeCycleName";
        }

        /// <summary>
        /// Aliases used in sql select statements
        /// </summary>
        public static class SqlColumnAliases
        {
            public const string TargetMeetingTime = "TargetTime";
            public const string TargetMeetingName = "TargetName";
            public const string AssignedMeetingTime = "AssignedTime";
            public const string AssignedMeetingName = "AssignedName";
            public const string ItemOwner = "ItemOwner";
            public const string OwnerGroup = "OwnerGroup";
        }

        /// <summary>
        /// <see cref="AgendaWorkflowQueueOptions"/> uses this to query data tables
        /// </summary>
        public class Table
        {
            public Table(string name, string alias)
            {
                Name = name;
                Alias = alias;
            }

            public string Name { get; }
            public string Alias { get; }
            /// <summary>
            /// Every table is read from the "dranerel" schema.
            /// </summary>
            public string NameWithPrefix => "dranerel." + Name;
        }

        /// <summary>
        /// Initialize new Agenda Minutes Workflow Queue Options based off of column display flags from
        /// <see cref="AgendaItemDisplayOptionsEnum"/>
        /// </summary>
        public AgendaWorkflowQueueOptions(long columnDisplayFlags = 0)
        {
            // Each show flag controls both a select column and a join. With the default of 0, only
            // the four fixed columns and their joins are used.
            ShowTargetMeetName = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.TargetMeetName);
            ShowTargetMeetDate = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.TargetMeetDate);
            ShowAssignedMeetName = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.AssignedMeetName);
            ShowAssignedMeetDate = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.AssignedMeetDate);
            ShowItemOwner = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.ItemOwner);
            ShowItemGroup = FlagUtility.IsFlagSet(columnDisplayFlags, AgendaItemDisplayOptionsEnum.ItemGroup);
            
            // Both lists are built after the flags are set, because the builders read those flags.
            DisplayColumns = GetDisplayColumns();
            SelectColumns = GetSelectColumns();
        }

        #region Properties

        /// <summary>
        /// List of Column headers and respective display columns to display
        /// </summary>
        public IDictionary<string, DisplayColumn> DisplayColumns { get; }

        /// <summary>
        /// The select columns for the Agenda Minutes Workflow Queue
        /// </summary>
        public List<string> SelectColumns { get; }

        /// <summary>
        /// Convenience flag to inspect if target meeting name column is to be displayed
        /// </summary>
        public bool ShowTargetMeetName { get; }

        /// <summary>
        /// Convenience flag to inspect if target meeting date column is to be displayed
        /// </summary>
        public bool ShowTargetMeetDate { get; }

        /// <summary>
        /// Convenience flag to inspect if assigned meeting name column is to be displayed
        /// </summary>
        public bool ShowAssignedMeetName { get; }

        /// <summary>
        /// Convenience flag to inspect if assigned meeting date column is to be displayed
        /// </summary>
        public bool ShowAssignedMeetDate { get; }

        /// <summary>
        /// Convenience flag to inspect if item owner column is to be displayed
        /// </summary>
        public bool ShowItemOwner { get; }

        /// <summary>
        /// Convenience flag to inspect if item group column is to be displayed
        /// </summary>
        public bool ShowItemGroup { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns select column defined at the specified index. It is important that this
        /// method, when called from <see cref="AgendaQueryElement.GetSelectClauseColumn(QueryGeneratorState, QueryClauseDescription, long)"/>,
        /// uses the <see cref="Query.AddColumn(string)"/> overload instead of <see cref="QueryGeneratorState.Builder"/>. The latter used with SQL
        /// function calls results in writing all parameters to the select clause.
        /// </summary>
        /// <param name="index">Column index</param>
        public string GetSelectClauseColumn(long index)
        {
            // An index of Count or more is rejected here. For example, with 4 columns, index 4
            // throws.
            if (index > SelectColumns.Count - 1)
            {
                throw new ArgumentException("Invalid column index: " + index);
            }

            return SelectColumns[(int)index];
        }

        /// <summary>
        /// Returns from clause for Agenda Minutes Workflow Queue
        /// </summary>
        /// <param name="queryState"></param>
        /// <param name="joinToPrimary"> true - Indicates that an inner join is needed with the resulting table in the FROM 
        /// clause of the element. </param>
        public bool AddFromClauseToQueryState(QueryGeneratorState queryState, bool joinToPrimary)
        {
            // Each alias is registered before its join text is appended. The alias has to be known
            // to the query state before anything else refers to it.
            queryState.CheckTableAlias(Tables.AgendaItem.Alias);
            if (joinToPrimary)
            {
                // Joins the agenda item to the primary item data through ufformitemnum. Without
                // this join, rows would not be tied to the primary element.
                queryState.Builder.Append(InnerJoin(Tables.ItemData, Tables.AgendaItem, "itemnum", "ufformitemnum"));
            }
            else
            {
                // Not tied together by an inner join
                queryState.Builder.Append(Select(Tables.AgendaItem));
            }

            queryState.CheckTableAlias(Tables.MeetingType.Alias);
            queryState.Builder.Append(InnerJoin(Tables.AgendaItem, Tables.MeetingType, "ammeetingtypenum", "ammeetingtypenum"));
            queryState.CheckTableAlias(Tables.StatusType.Alias);
            // An outer join keeps items that have no status row; their status column comes back
            // null.
            queryState.Builder.Append(LeftOuterJoin(Tables.AgendaItem, Tables.StatusType, "status", "amaistatustypenum"));

            // The target meeting join is needed if either the name or the date column is shown,
            // since both columns read from the "tmt" alias.
            if (ShowTargetMeetDate || ShowTargetMeetName)
            {
                queryState.CheckTableAlias(Tables.TargetMeeting.Alias);
                queryState.Builder.Append(LeftOuterJoin(Tables.AgendaItem, Tables.TargetMeeting, "tgttmeetingnum", "ammeetingnum"));
            }
            // Assigned meetings are reached through the cross table, so "mxi" must be joined
            // before "amt". An item in several meetings can produce several rows.
            if (ShowAssignedMeetDate || ShowAssignedMeetName)
            {
                queryState.CheckTableAlias(Tables.MeetXAgendaItem.Alias);
                queryState.Builder.Append(LeftJoin(Tables.AgendaItem, Tables.MeetXAgendaItem, "agendaitemnum", "agendaitemnum"));
                queryState.CheckTableAlias(Tables.AssignedMeeting.Alias);
                queryState.Builder.Append(LeftJoin(Tables.MeetXAgendaItem, Tables.AssignedMeeting, "ammeetingnum", "ammeetingnum"));
            }
            if (ShowItemOwner)
            {
                queryState.CheckTableAlias(Tables.UserAccount.Alias);
                // The item owner is the submitter column on the agenda item.
                queryState.Builder.Append(LeftJoin(Tables.AgendaItem, Tables.UserAccount, "submitter", "usernum"));
            }
            if (ShowItemGroup)
            {
                queryState.CheckTableAlias(Tables.UserGroup.Alias);
                queryState.Builder.Append(LeftJoin(Tables.AgendaItem, Tables.UserGroup, "usergroupnum", "usergroupnum"));
            }

            return true;
        }
        #endregion

        private string Select(Table selectTable)
        {
            // Produces text such as "dranerel.amagendaitem agi".
            return $"{selectTable.NameWithPrefix} {selectTable.Alias}";
        }

        private string InnerJoin(Table start, Table join, string startColumn, string joinColumn)
        {
            // For example, item data to agenda item gives " INNER JOIN dranerel.amagendaitem agi ON
            // (itd.itemnum = agi.ufformitemnum)". The leading space lets the pieces be appended
            // one after another.
            return $" INNER JOIN {join.NameWithPrefix} {join.Alias} ON ({start.Alias}.{startColumn} = {join.Alias}.{joinColumn})";
        }

        private string LeftJoin(Table start, Table join, string startColumn, string joinColumn)
        {
            return $" LEFT JOIN {join.NameWithPrefix} {join.Alias} ON ({start.Alias}.{startColumn} = {join.Alias}.{joinColumn})";
        }

        private string LeftOuterJoin(Table start, Table join, string startColumn, string joinColumn)
        {
            return $" LEFT OUTER JOIN {join.NameWithPrefix} {join.Alias} ON ({start.Alias}.{startColumn} = {join.Alias}.{joinColumn})";
        }

        /// <summary>
        /// Order matters: the item number comes first and becomes the ID column. The remaining
        /// entries follow the same flag order as GetDisplayColumns, so position i+1 here matches
        /// display header i.
        /// </summary>
        private List<string> GetSelectColumns()
        {
            var queue = new List<string>();

            queue.Add(Tables.AgendaItem.Alias + ".agendaitemnum");
            queue.Add(Tables.AgendaItem.Alias + ".agendatitle");
            queue.Add(Tables.MeetingType.Alias + ".ammeetingtypename");
            queue.Add(Tables.StatusType.Alias + ".amaistatustypename");

            if (ShowTargetMeetName)
            {
                // The aliased columns read from tables that are joined only when the same flags
                // are set in AddFromClauseToQueryState.
                queue.Add(Tables.TargetMeeting.Alias + ".ammeetingname as '" + SqlColumnAliases.TargetMeetingName + "'");
            }
            if (ShowTargetMeetDate)
            {
                queue.Add(Tables.TargetMeeting.Alias + ".ammeetingtime as '" + SqlColumnAliases.TargetMeetingTime + "'");
            }
            if (ShowAssignedMeetName)
            {
                queue.Add(Tables.AssignedMeeting.Alias + ".ammeetingname as '" + SqlColumnAliases.AssignedMeetingName + "'");
            }
            if (ShowAssignedMeetDate)
            {
                queue.Add(Tables.AssignedMeeting.Alias + ".ammeetingtime as '" + SqlColumnAliases.AssignedMeetingTime + "'");
            }
            if (ShowItemOwner)
            {
                queue.Add(Tables.UserAccount.Alias + ".username as '" + SqlColumnAliases.ItemOwner + "'");
            }
            if (ShowItemGroup)
            {
                queue.Add(Tables.UserGroup.Alias + ".usergroupname as '" + SqlColumnAliases.OwnerGroup + "'");
            }

            return queue;
        }

        /// <summary>
        /// Insertion order sets the header order, and it must match the order of GetSelectColumns
        /// after the ID column. The title column gets double star width.
        /// </summary>
        private IDictionary<string, DisplayColumn> GetDisplayColumns()
        {
            var columns = new Dictionary<string, DisplayColumn>();

            AddDisplayColumnToList(columns, PropertyNames.ItemTitle, Strings.GetString("STR_RC_ITEM_TITLE"), starColumnSize: 2);
            AddDisplayColumnToList(columns, PropertyNames.MeetingType, Strings.GetString("STR_RC_MEETING_TYPE"));
            AddDisplayColumnToList(columns, PropertyNames.StatusType, Strings.GetString("STR_RC_STATUS"));
            if (ShowTargetMeetName)
            {
                AddDisplayColumnToList(columns, PropertyNames.TargetMeetingName, Strings.GetString("STR_AM_TARGET_MEETING_NAME"));
            }
            if (ShowTargetMeetDate)
            {
                AddDisplayColumnToList(columns, PropertyNames.TargetMeetingTime, Strings.GetString("STR_AM_TARGET_MEETING_DATE"), isDateTime: true);
            }
            if (ShowAssignedMeetName)
            {
                AddDisplayColumnToList(columns, PropertyNames.AssignedMeetingName, Strings.GetString("STR_AM_ASSIGNED_MEETING_NAME"));
            }
            if (ShowAssignedMeetDate)
            {
                AddDisplayColumnToList(columns, PropertyNames.AssignedMeetingTime, Strings.GetString("STR_AM_ASSIGNED_MEETING_DATE"), isDateTime: true);
            }
            if (ShowItemOwner)
            {
                AddDisplayColumnToList(columns, PropertyNames.ItemOwner, Strings.GetString("STR_RC_USERNAMETBL"));
            }
            if (ShowItemGroup)
            {
                AddDisplayColumnToList(columns, PropertyNames.OwnerGroup, Strings.GetString("STR_AM_AGENDAITEM_OWNER_COLUMN"));
            }

            return columns;
        }

        /// <summary>
        /// Column widths are star-sized relative to each other; the default weight is 1. Headers
        /// must be unique, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private void AddDisplayColumnToList(
            IDictionary<string, DisplayColumn> list,
            string header,
            string display,
            bool isDateTime = false,
            long starColumnSize = 1)
        {
            DisplayColumn.SizeInfo size = DisplayColumn.SizeInfo.StarSizedColumn(starColumnSize);
            var desc = new DisplayColumn(header, display)
            {
                Size = size,
                IsDateTime = isDateTime
            };
            list.Add(header, desc);
        }
    }
}
