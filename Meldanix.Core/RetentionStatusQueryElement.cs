/*
 * Adds optional retention status columns to a query by left-joining the retention status table to
 * the primary element's folder, and when needed the event and retention plan tables or their
 * translated forms. Five boolean properties set bits in one flag field, and those bits decide
 * whether the join happens, how many columns are selected and which column sits at each select or
 * sort position. Select positions always follow the fixed order effective date, previous event,
 * previous status, transition date, plan name, skipping any column not shown, and
 * GetSelectClauseColumn and GetSortItemColumn keep that same order. Translation loading and the
 * LCID are inherited and switch the joined tables and the select expressions.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core
{
    internal class RetentionStatusQueryElement : Meldanix.Core.TranslatedQueryElementBase
    {
        #region Constants
        /// <summary>
        /// The table prefixes in these column names must match the aliases written by
        /// GetFromClause: rrs, re and rrp.
        /// </summary>
        private const string EFFECTIVE_DATE = "rrs.effectivedate";
        private const string PREVIOUS_EVENT = "re.eventtypename";
        private const string TRANSLATED_PREVIOUS_EVENT = "re.exportname";
        /// <summary>
        /// The alias gives the translated column the same name as the untranslated one, so the
        /// result column is called eventtypename either way.
        /// </summary>
        private const string TRANSLATED_PREVIOUS_EVENT_ALIAS = " AS eventtypename";
        private const string PREVIOUS_STATUS = "rrs.prevstatus";
        private const string TRANSITION_DATE = "rrs.entrytime";
        private const string RETENTION_PLAN_NAME = "rrp.retentionplanname";
        private const string TRANSLATED_RETENTION_PLAN_NAME = "rrp.exportname";
        private const string TRANSLATED_RETENTION_PLAN_NAME_ALIAS = " as retentionplanname";
        #endregion

        /// <summary>
        /// Defaults to true; when false, the element joins nothing even if columns are requested.
        /// </summary>
        private bool _primary = true;

        /// <summary>
        /// There is one bit per optional column, in the same order as the select positions.
        /// </summary>
        [Flags]
        private enum RetentionStatusColumns : long
        {
            None = 0,
            EffectiveDate = 1 << 0,
            PreviousEvent = 1 << 1,
            PreviousStatus = 1 << 2,
            TransitionedDate = 1 << 3,
            RetentionPlanName = 1 << 4,
        }

        internal bool Primary { get { return _primary; } set { _primary = value; } }

        private RetentionStatusColumns _displayColumns;
        /// <summary>
        /// The getters are private, so outside code can only switch columns on or off. Each setter
        /// sets or clears one bit and leaves the others unchanged.
        /// </summary>
        internal bool EffectiveDate
        {
            private get { return _displayColumns.IsFlagSet(RetentionStatusColumns.EffectiveDate); }
            set { _displayColumns = (RetentionStatusColumns)_displayColumns.SetFlag(RetentionStatusColumns.EffectiveDate, value); }
        }
        internal bool PreviousEvent
        {
            private get { return _displayColumns.IsFlagSet(RetentionStatusColumns.PreviousEvent); }
            set { _displayColumns = (RetentionStatusColumns)_displayColumns.SetFlag(RetentionStatusColumns.PreviousEvent, value); }
        }
        internal bool PreviousStatus
        {
            private get { return _displayColumns.IsFlagSet(RetentionStatusColumns.PreviousStatus); }
            set { _displayColumns = (RetentionStatusColumns)_displayColumns.SetFlag(RetentionStatusColumns.PreviousStatus, value); }
        }
        internal bool TransitionedDate
        {
            private get { return _displayColumns.IsFlagSet(RetentionStatusColumns.TransitionedDate); }
            set { _displayColumns = (RetentionStatusColumns)_displayColumns.SetFlag(RetentionStatusColumns.TransitionedDate, value); }
        }
        internal bool RetentionPlanName
        {
            private get { return _displayColumns.IsFlagSet(RetentionStatusColumns.RetentionPlanName); }
            set { _displayColumns = (RetentionStatusColumns)_displayColumns.SetFlag(RetentionStatusColumns.RetentionPlanName, value); }
        }

        /// <summary>
        /// MemberwiseClone already copies the flag field and the primary setting by value, so the
        /// clone starts with the same columns and can then change them independently.
        /// </summary>
        public override object Clone()
        {
            var clone = MemberwiseClone() as RetentionStatusQueryElement;
            clone._displayColumns = _displayColumns;
            return clone;
        }

        /// <summary>
        /// This element never claims a display item as a primary display.
        /// </summary>
        public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
        {
            return false;
        }

        public override string Alias { get { return "rrs"; } }
        public override string TableName { get { return "dranerel.rimretstatus"; } }
        /// <summary>
        /// Joining only when at least one column is requested keeps an unused element from adding a
        /// LEFT OUTER JOIN to the query.
        /// </summary>
        public override bool JoinToPrimary { get { return _primary && (long)_displayColumns != 0L; } }

        /// <summary>
        /// Counts the requested columns, which gives the range of indexes the generator passes to
        /// GetSelectClauseColumn.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                long columnCount = 0;
                if (EffectiveDate)
                    columnCount += 1;
                if (PreviousEvent)
                    columnCount += 1;
                if (PreviousStatus)
                    columnCount += 1;
                if (TransitionedDate)
                    columnCount += 1;
                if (RetentionPlanName)
                    columnCount += 1;
                return columnCount;
            }
        }

        /// <summary>
        /// Method appends the column name (and alias, when translations
        /// are loaded) for the column at the given index.
        /// 
        /// Returns false if the index does not map to a displayed
        /// column of this table.
        /// </summary>
        /// <param name="queryState">The state of the query being generated.</param>
        /// <param name="desc">The description of the clause.</param>
        /// <param name="index">The index to check.</param>
        /// <returns>Returns true if a column was appended.</returns>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            // The index is zero-based among the shown columns only. An index of 5 passes this
            // check but matches no case, so it returns false.
            if (index < 0 || index > 5)
                throw new ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");

            long i = index;
            // Each case picks the column whose rank among the shown columns equals the index.
            // Example: with only PreviousEvent, PreviousStatus and RetentionPlanName set, index 0
            // gives the previous event, index 1 gives the previous status because an earlier
            // column is set, and index 2 gives the plan name because exactly two earlier columns
            // are set.
            switch (i)
            {
                case 0:
                    if (EffectiveDate)
                    {
                        queryState.Builder.Append(EFFECTIVE_DATE);
                        return true;
                    }
                    if (PreviousEvent)
                    {
                        addPreviousEventSelectColumn(queryState);
                        return true;
                    }
                    if (PreviousStatus)
                    {
                        queryState.Builder.Append(PREVIOUS_STATUS);
                        return true;
                    }
                    if (TransitionedDate)
                    {
                        queryState.Builder.Append(TRANSITION_DATE);
                        return true;
                    }
                    if (RetentionPlanName)
                    {
                        addRetentionPlanNameColumn(queryState);
                        return true;
                    }
                    break;
                // A column sits at index 1 when exactly one earlier column is set. The checks run
                // in column order, so the first match is the second shown column.
                case 1:
                    if (EffectiveDate && PreviousEvent)
                    {
                        addPreviousEventSelectColumn(queryState);
                        return true;
                    }
                    if (PreviousStatus && (EffectiveDate || PreviousEvent))
                    {
                        queryState.Builder.Append(PREVIOUS_STATUS);
                        return true;
                    }
                    if (TransitionedDate && (EffectiveDate || PreviousEvent || PreviousStatus))
                    {
                        queryState.Builder.Append(TRANSITION_DATE);
                        return true;
                    }
                    if (RetentionPlanName && (EffectiveDate || PreviousEvent || PreviousStatus || TransitionedDate))
                    {
                        addRetentionPlanNameColumn(queryState);
                        return true;
                    }
                    break;
                // The counts are compared against 2 because a column at index 2 needs exactly two
                // shown columns before it.
                case 2:
                    if (PreviousStatus && EffectiveDate && PreviousEvent)
                    {
                        queryState.Builder.Append(PREVIOUS_STATUS);
                        return true;
                    }
                    if (TransitionedDate)
                    {
                        int count = 0;
                        if (EffectiveDate) count++;
                        if (PreviousEvent) count++;
                        if (PreviousStatus) count++;
                        if (count == 2)
                        {
                            queryState.Builder.Append(TRANSITION_DATE);
                            return true;
                        }
                    }
                    if (RetentionPlanName)
                    {
                        int count = 0;
                        if (EffectiveDate) count++;
                        if (PreviousEvent) count++;
                        if (PreviousStatus) count++;
                        if (TransitionedDate) count++;
                        if (count == 2)
                        {
                            addRetentionPlanNameColumn(queryState);
                            return true;
                        }
                    }
                    break;
                case 3:
                    if (TransitionedDate && EffectiveDate && PreviousEvent && PreviousStatus)
                    {
                        queryState.Builder.Append(TRANSITION_DATE);
                        return true;
                    }
                    if (RetentionPlanName)
                    {
                        int count = 0;
                        if (EffectiveDate) count++;
                        if (PreviousEvent) count++;
                        if (PreviousStatus) count++;
                        if (TransitionedDate) count++;
                        if (count == 3)
                        {
                            addRetentionPlanNameColumn(queryState);
                            return true;
                        }
                    }
                    break;
                case 4:
                    if (RetentionPlanName && EffectiveDate && PreviousEvent && PreviousStatus && TransitionedDate)
                    {
                        this.addRetentionPlanNameColumn(queryState);
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Without translations this writes the event name from the events table. With translations
        /// it writes the export name from the translation join instead.
        /// </summary>
        private void addPreviousEventSelectColumn(QueryGeneratorState queryState)
        {
            if (!LoadTranslations)
            {
                queryState.Builder.Append(PREVIOUS_EVENT);
                return;
            }

            queryState.Builder.Append(TRANSLATED_PREVIOUS_EVENT);
            queryState.Builder.Append(TRANSLATED_PREVIOUS_EVENT_ALIAS);
        }

        private void addRetentionPlanNameColumn(QueryGeneratorState queryState)
        {
            if (!LoadTranslations)
            {
                queryState.Builder.Append(RETENTION_PLAN_NAME);
                return;
            }

            queryState.Builder.Append(TRANSLATED_RETENTION_PLAN_NAME);
            queryState.Builder.Append(TRANSLATED_RETENTION_PLAN_NAME_ALIAS);
        }

        /// <summary>
        /// Method returns the column index (within the select list) of the corresponding
        /// field for the provided display item
        /// </summary>
        /// <param name="item">The display item to look up.</param>
        /// <returns>The one-based column index, or 0 if the item is not displayed by this element.</returns>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            // Positions are one-based. Each starts from the column's place among all five and
            // drops by one for each earlier column that is not shown. Example: with EffectiveDate
            // and TransitionedDate off but PreviousEvent and PreviousStatus on, the plan name
            // sorts on column 5 - 1 - 1 = 3. A non-attribute item or an unhandled attribute gives
            // 0, and item must not be null.
            var columnId = 0;
            if (item.Type == DisplayItemTokenType.Attribute)
            {
                var attrib = (Meldanix.DisplayItemAttribute)item.TokenValue;
                switch (attrib)
                {
                    case Meldanix.DisplayItemAttribute.RetentionEventDate:
                        columnId = 1;
                        break;
                    case Meldanix.DisplayItemAttribute.RetentionPreviousEvent:
                        columnId = 2;
                        if (!EffectiveDate)
                            columnId--;
                        break;
                    case Meldanix.DisplayItemAttribute.RetentionPreviousStatus:
                        columnId = 3;
                        if (!EffectiveDate)
                            columnId--;
                        if (!PreviousEvent)
                            columnId--;
                        break;
                    case Meldanix.DisplayItemAttribute.RetentionStatusDate:
                        columnId = 4;
                        if (!EffectiveDate)
                            columnId--;
                        if (!PreviousEvent)
                            columnId--;
                        if (!PreviousStatus)
                            columnId--;
                        break;
                    case Meldanix.DisplayItemAttribute.RetentionPlanName:
                        columnId = 5;
                        if (!EffectiveDate)
                            columnId--;
                        if (!PreviousEvent)
                            columnId--;
                        if (!PreviousStatus)
                            columnId--;
                        if (!TransitionedDate)
                            columnId--;
                        break;
                }
            }

            return columnId;
        }

        /// <summary>
        /// Method appends the joins for the table that this element represents.
        /// 
        /// Returns false in the event no from clause needs to be generated.
        /// </summary>
        /// <param name="queryState">The state of the query being generated.</param>
        /// <param name="desc">The description of the clause.</param>
        /// <returns></returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // The status table is joined on the primary element's foldernum. The event and plan
            // tables are joined only when their columns are shown, so the re and rrp select
            // expressions always have a table behind them, and the LEFT OUTER joins keep primary
            // rows that have no retention status.
            if (JoinToPrimary)
            {
                queryState.CheckTableAlias(Alias);
                queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.rimretstatus rrs ON ({0}.foldernum = rrs.foldernum) ", PrimaryElement.Alias);
                if (PreviousEvent)
                {
                    if (!LoadTranslations)
                    {
                        queryState.Builder.Append("LEFT OUTER JOIN dranerel.rimevents re ON (rrs.eventtypenum = re.eventtypenum) ");
                    }
                    else
                    {
                        // With translations, the alias re points at the translation table instead.
                        // That table is filtered by a fixed key type, the column id and the
                        // inherited LCID, and the select expression reads its exportname.
                        queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.exporttranslate re ON (rrs.eventtypenum = re.keynum and re.keykeytype = 216 and re.columnid = 1 and re.exportlcid = {0}) ", LCID);
                    }
                }
                if (RetentionPlanName)
                {
                    if (!LoadTranslations)
                    {
                        queryState.Builder.Append("LEFT OUTER JOIN dranerel.rimretentionplan rrp ON (rrs.retentionplannum = rrp.retentionplannum) ");
                    }
                    else
                    {
                        // Same pattern for plans under the alias rrp, with its own key type.
                        queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.exporttranslate rrp ON (rrs.retentionplannum = rrp.keynum and rrp.keykeytype = 213 and rrp.columnid = 1 and rrp.exportlcid = {0}) ", LCID);
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Method returns the where clause for this element. This element
        /// does not contribute to the WHERE clause
        /// </summary>
        /// <returns></returns>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }
    }
}
