using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.Core
{
	/// <summary>
	/// Document Note query element
	/// </summary>
	class NoteQueryElement : TranslatedQueryElementBase
	{
		private const string NOTE_TEXT_COLUMN = "nt.notetext";
		private const string NOTE_TYPE_NAME_COLUMN = "ntt.notetypename";
		private const string TRANSLATED_NOTE_TYPE_NAME_COLUMN = "et.exportname";
		private const string TRANSLATE_NOTE_TYPE_NAME_ALIAS = " AS notetypename";
		private const string NOTE_ID_COLUMN = "nt.notenum";
		private const string NOTE_PAGE_NUMBER_COLUMN = "nt.notepagenum";
		private const string NOTE_REVISION_COLUMN = "nt.docrevnum";
		private const string NOTE_COUNT_COLUMN = "count(nt.notenum)";

		/// <summary>
		/// Bit flags for the selectable columns; the order of the flags here is also the order of
		/// the columns in the select list.
		/// </summary>
		[Flags]
		private enum NoteQueryColumns : long
		{
			None = 0x0,
			NoteText = 0x1,
			NoteTypeName = 0x2,
			NoteID = 0x4,
			NotePageNumber = 0x8,
			NoteRevision = 0x10,
			NoteCount = 0x20
		}

		/// <summary>
		/// Construct new notes element
		/// </summary>
		/// <param name="session">Session object</param>
		internal NoteQueryElement(Session session)
		{
			this._currentUserID = session.User.ID;
			this._session = session;
		}

		#region Properties

		/// <summary>
		/// Specifies that this element is the primary element
		/// </summary>
		internal bool Primary
		{
			get { return this._primary; }
			set { this._primary = value; }
		}

		/// <summary>
		/// Flag to show note text
		/// </summary>
		internal bool NoteText
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteText); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteText, value); }
		}

		/// <summary>
		/// Flag to show note type name
		/// </summary>
		internal bool NoteTypeName
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteTypeName); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteTypeName, value); }
		}

		/// <summary>
		/// Flag to note ID
		/// </summary>
		internal bool NoteID
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteID); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteID, value); }
		}

		/// <summary>
		/// Flag to note note page number
		/// </summary>
		internal bool NotePageNumber
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NotePageNumber); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NotePageNumber, value); }
		}

		/// <summary>
		/// Flag to note note revision
		/// </summary>
		internal bool NoteRevision
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteRevision); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteRevision, value); }
		}

		/// <summary>
		/// Flag to note note count
		/// </summary>
		internal bool NoteCount
		{
			private get { return FlagUtility.IsFlagSet<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteCount); }
			set { this._displayColumns = FlagUtility.SetFlag<NoteQueryColumns>(this._displayColumns, NoteQueryColumns.NoteCount, value); }
		}

		/// <summary>
		/// Validates that the given note creation date range is valid.
		/// </summary>
		/// <returns>True if at least one bound of the date range has a value set, false otherwise.</returns>
		private bool ValidNoteCreationDateRange
		{
			get
			{
				// A range with both ends left at DateTime.MinValue, which is the default value of
				// a DateTime, counts as "no date filter".
				if ((this._noteCreationDateRange.Start.Ticks == DateTime.MinValue.Ticks) && (this._noteCreationDateRange.End.Ticks == DateTime.MinValue.Ticks))
				{
					return false;
				}
				return true;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Add a new note type to search against
		/// </summary>
		/// <param name="noteType">A note type to search for</param>
		internal void AddNoteType(NoteType noteType)
		{
			this._noteTypes.Add(noteType);
		}

		/// <summary>
		/// Add a new string value to search for in note text.
		/// </summary>
		/// <param name="text">A string to search for in note text [Null not allowed]</param>
		internal void AddNoteText(string text)
		{
			this._noteText.Add(text);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Note owner
		/// </summary>
		internal UserInfo NoteOwner
		{
			set { this._noteOwner = value; }
		}

		/// <summary>
		/// Note creation date range
		/// </summary>
		internal DateRange NoteCreationDateRange
		{
			set { this._noteCreationDateRange = value; }
		}

		#endregion

		#region Cloneable Members

		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			NoteQueryElement element = this.MemberwiseClone() as NoteQueryElement;
			element._currentUserID = this._currentUserID;
			// The lists get new instances so that adding note types or texts to a clone leaves the
			// original unchanged; the other assignments repeat what MemberwiseClone already
			// copied.
			element._noteTypes = new List<NoteType>();
			element._noteTypes.AddRange(this._noteTypes);
			element._noteText = new List<string>();
			element._noteText.AddRange(this._noteText);
			element._noteOwner = this._noteOwner;
			element._noteCreationDateRange = this._noteCreationDateRange;
			element._displayColumns = this._displayColumns;
			return element;
		}

		#endregion

        /// <summary>
        /// Whether the display item corresponds to a primary element
        /// </summary>
        /// <param name="displayItem"></param>
        /// <returns></returns>
        public override bool IsPrimaryDisplay(QueryDisplayItem displayItem)
        {
            return false;
        }

		/// <summary>
		/// SQL table alias
		/// </summary>
		public override string Alias
		{
			get { return "nt"; }
		}

		/// <summary>
		/// Table name
		/// </summary>
		public override string TableName
		{
			get { return "dranerel.notetable"; }
		}

		/// <summary>
		/// Flag indicating if this element must be joined to the primary table
		/// </summary>
		public override bool JoinToPrimary
		{
			// A primary element that selects no note columns is not joined to the primary table.
			get { return ((this._primary) && (this._displayColumns != NoteQueryColumns.None)); }
		}

		/// <summary>
		/// Number of columns that this element adds to the final select clause
		/// </summary>
		public override long SelectColumnCount
		{
			get
			{
				long columns = 0;

				if(this.NoteText)
					columns++;
				if(this.NoteTypeName)
					columns++;
				if(this.NoteID)
					columns++;
				if(this.NotePageNumber)
					columns++;
				if(this.NoteRevision)
					columns++;
				if(this.NoteCount)
					columns++;

				return columns;
			}
		}

		/// <summary>
		/// Gets a select clause column sql snippet for this element
		/// </summary>
		/// <param name="queryState">Current query state</param>
		/// <param name="desc">Query clause descriptiob object</param>
		/// <param name="index">Zero-based index representing which column in the select clause this element is responsible for</param>
		/// <returns>True if a column was generated.  False if the column that the index represents cannot be added to the select clause because the required tables or columns do yet exist.</returns>
		/// <remarks>
		/// The query element may choose not to support a particular column of the select clause.  Returning false and making no changes to the queryState or builder in the case of the column cutting out is supported.
		/// A snippet of sql generated by this element may not use the same alias as return by the Alias property.  The element may require more than one internal alias.
		/// However this is not recommended.
		/// </remarks>
		/// <example>
		/// If an element returns 3 for the SelectColumnCount index 0 is the first column.
		/// GetSelectClauseColumn(queryState, desc, 0) - Get the first column
		/// GetSelectClauseColumn(queryState, desc, 1) - Get the second column
		/// GetSelectClauseColumn(queryState, desc, 2) - Get the third column.
		/// </example>
		public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			return this.handleSortAndGroupByClauseColumns(true, queryState, desc, index);
		}

		/// <summary>
		/// Gets the order by clause column sort item
		/// </summary>
		/// <param name="item">Select clause item that was the cause of this order by item</param>
		/// <returns>Index of order by clause column which for this element represents a value in the select clause that can be sorted on.</returns>
		public override long GetSortItemColumn(QueryDisplayItem item)
		{
			// The returned position is 1-based among the selected note columns: each column that
			// is not selected before the one asked for moves it down by one. Example: with only
			// NoteID and NoteCount selected, NoteCount gives 6 - 4 = 2.
			Int32 column = 0;
			if (item.Type == DisplayItemTokenType.Attribute)
			{
				DisplayItemAttribute attribute = item.TokenValue;

				switch (attribute)
				{
					case DisplayItemAttribute.NoteText:
						column = 1;
						break;
					case DisplayItemAttribute.NoteTypeName:
						column = 2;
						if (!this.NoteText)
							column--;
						break;
					case DisplayItemAttribute.NoteID:
						column = 3;
						if (!this.NoteText)
							column--;
						if (!this.NoteTypeName)
							column--;
						break;
					case DisplayItemAttribute.NotePageNumber:
						column = 4;
						if (!this.NoteText)
							column--;
						if (!this.NoteTypeName)
							column--;
						if (!this.NoteID)
							column--;
						break;
					case DisplayItemAttribute.NoteRevision:
						column = 5;
						if (!this.NoteText)
							column--;
						if (!this.NoteTypeName)
							column--;
						if (!this.NoteID)
							column--;
						if (!this.NotePageNumber)
							column--;
						break;
					case DisplayItemAttribute.NoteCount:
						column = 6;
						if (!this.NoteText)
							column--;
						if (!this.NoteTypeName)
							column--;
						if (!this.NoteID)
							column--;
						if (!this.NotePageNumber)
							column--;
						if (!this.NoteRevision)
							column--;
						break;
				}
			}

			return column;
		}

		/// <summary>
		/// Gets the from clause sql snippet for this element
		/// </summary>
		/// <param name="queryState">Sql query state</param>
		/// <param name="desc">Query clause description object</param>
		/// <returns>True if a sql snippet was generated.  False if the any aliases of tables sql snippet of this element could be added to the query because of aliasing issues</returns>
		public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			// A non-primary element writes nothing to FROM and returns false.
			if (this._primary)
			{
				queryState.CheckTableAlias(this.Alias);
				// With translations, non-admin users still need ntt because the visibility filter
				// in GetWhereClause reads ntt.notedisplayflag; managers, administrators and
				// service accounts skip ntt.
				if (this.NoteTypeName)
				{
					if (!this.LoadTranslations)
					{
						queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.notetable nt ON ({0}.itemnum = nt.itemnum) LEFT OUTER JOIN dranerel.notetype ntt on (nt.notetypenum = ntt.notetypenum)", this.PrimaryElement.Alias);
					}
					else if (!this._session.User.IsManagerOrAdministrator && !this._session.User.IsServiceAccount)	// search notetypename for non-admin users
					{
						// Key type 44 and column 1 pick the note type name from the translation
						// table for the session LCID.
						queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.notetable nt ON ({0}.itemnum = nt.itemnum) LEFT OUTER JOIN dranerel.notetype ntt on (nt.notetypenum = ntt.notetypenum) LEFT OUTER JOIN dranerel.exporttranslate et ON (nt.notetypenum = et.keynum AND et.keykeytype = 44 AND et.columnid = 1 AND et.exportlcid = {1})", PrimaryElement.Alias, this.LCID);
					}
					else	// search notetypename for admin users
					{
						queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.notetable nt ON ({0}.itemnum = nt.itemnum) LEFT OUTER JOIN dranerel.exporttranslate et ON (nt.notetypenum = et.keynum AND et.keykeytype = 44 AND et.columnid = 1 AND et.exportlcid = {1})", PrimaryElement.Alias, this.LCID);
					}
				}
				else if (this.NoteText || this.NoteID || this.NotePageNumber || this.NoteRevision || this.NoteCount)
				{
					if (!this._session.User.IsManagerOrAdministrator && !this._session.User.IsServiceAccount)
					{
						queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.notetable nt ON ({0}.itemnum = nt.itemnum) LEFT OUTER JOIN dranerel.notetype ntt on (nt.notetypenum = ntt.notetypenum)", PrimaryElement.Alias);
					}
					else
					{
						queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.notetable nt ON ({0}.itemnum = nt.itemnum)", PrimaryElement.Alias);
					}
				}
				else
				{
					// When no note columns are chosen the notes table is listed as a plain table,
					// and the join to the primary comes from the condition nt.itemnum =
					// primary.itemnum in GetWhereClause.
					queryState.Builder.Append("dranerel.notetable nt");
					if (!this._session.User.IsManagerOrAdministrator && !this._session.User.IsServiceAccount)
					{
						queryState.Builder.Append(", dranerel.notetype ntt");
					}
				}

				// With no note type filter, the user's rights to note types are checked through
				// the user group tables; they are only listed when some other note filter causes
				// GetWhereClause to write its conditions.
				if (this._noteTypes.Count == 0)
				{
					// since they didn't specify a type I need to see if they have rights to the note
					// things start to get messy here.
					// if either the security text or the security owner are specified then they must
					// be using the man security and we need to join just the NAS usergnotetype, usergroup
					// and usrxusergroup tables.   Note manual search doesn't care about nasusrtonasgrp at all.
					if (this._noteText.Count > 0 || this._noteOwner != null || this.ValidNoteCreationDateRange)
					{
						// The MAN (flat) security model does not factor in NAS optimizations;
						// for note queries, that means we don't need the NASUsrToNasGrp table.
						queryState.Builder.Append(", dranerel.usergnotetype ugnt, dranerel.userxusergroup uxug");
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the where clause sql snippet for this element
		/// </summary>
		/// <param name="queryState">Current query state</param>
		/// <param name="desc">Query clause description</param>
		/// <returns>True if a sql snippet was generated.  False if the any aliases of tables sql snippet of this element could be added to the query because of aliasing issues</returns>
		public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
		{
			// The where clause is written only when some note filter is set; otherwise nothing is
			// added and false is returned.
			if (this._noteTypes.Count > 0 || this._noteText.Count > 0 || this._noteOwner != null || this.ValidNoteCreationDateRange)
			{
				queryState.Builder.AppendFormat("(nt.itemnum = {0}.itemnum)", PrimaryElement.Alias);
				
				if (this._noteTypes.Count > 0)
				{
					// Every ? is added to the builder in the same order as its parameter, since
					// the parameters are bound by position.
					if (_noteTypes.Count == 1)
					{
						queryState.Builder.Append(" AND (nt.notetypenum = ?)");
						queryState.AddParameter(DataType.Numeric, _noteTypes[0].ID);
					}
					else
					{
						queryState.Builder.AppendFormat(" AND (nt.notetypenum in (");
						Boolean firstType = true;
						foreach (NoteType noteType in _noteTypes)
						{
							if (firstType)
							{
								queryState.Builder.Append('?');
								firstType = false;
							}
							else
								queryState.Builder.Append(", ?");
							queryState.AddParameter(DataType.Numeric, noteType.ID);
						}
						queryState.Builder.Append("))");
					}
				}

				if (this._noteText.Count > 0)
				{
					// The search looks for text anywhere in the note, ignoring case and
					// whitespace, and treats any wildcard characters typed by the user as plain
					// text.
					DBUtils.LikeClauseOptions options = DBUtils.LikeClauseOptions.ContainsText | DBUtils.LikeClauseOptions.IgnoreCase | DBUtils.LikeClauseOptions.IgnoreWhitespace | DBUtils.LikeClauseOptions.WildCardsAreSearchCharacters;
					var dbProps = OnBaseDatabase.GetOnBaseDatabaseProperties(this._session.DataSourceName);
					if (_noteText.Count == 1)
					{
						queryState.Builder.Append(" AND (nt.notetext like ?");
						string likeClause;
						string escape;
						DBUtils.GetLikeClauseFragments(dbProps, this._noteText[0], options, out likeClause, out escape);
						queryState.AddParameter(DataType.String, likeClause);
						// An ESCAPE clause, with its own parameter, is added only when the
						// database utility gives an escape character for this pattern.
						if (!String.IsNullOrEmpty(escape))
						{
							queryState.Builder.Append(" escape ?)");
							queryState.AddParameter(DataType.Char, escape);
						}
						else
							queryState.Builder.Append(")");
					}
					else
					{
						// Several text values are joined with OR, so a note matches if it contains
						// any one of them.
						queryState.Builder.Append(" AND (");
						bool firstText = true;
						foreach (string text in this._noteText)
						{
							if (firstText)
								firstText = false;
							else
								queryState.Builder.Append(" OR ");

							queryState.Builder.Append("(nt.notetext like ?");
							string likeClause;
							string escape;
							DBUtils.GetLikeClauseFragments(dbProps, text, options, out likeClause, out escape);							
							queryState.AddParameter(DataType.String, likeClause);
							if (!String.IsNullOrEmpty(escape))
							{
								queryState.Builder.Append(" escape ?)");
								queryState.AddParameter(DataType.Char, escape);
							}
							else
								queryState.Builder.Append(")");
						}
						queryState.Builder.Append(")");
					}
				}

				if (this._noteOwner != null)
				{
					queryState.Builder.Append(" AND (nt.usernum = ?)");
					queryState.AddParameter(DataType.Numeric, this._noteOwner.ID);
				}

				if (this.ValidNoteCreationDateRange)
				{
					queryState.Builder.Append(" AND (");
					Meldanix.Data.Database.DatabaseProperties props = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(this._session.DataSourceName);
					// The start is moved to midnight and the end to 23:59:59.997 so whole days are
					// included; .997 is the last value a SQL Server datetime can hold before the
					// next day.
					DateTime start = new DateTime(this._noteCreationDateRange.Start.Year, this._noteCreationDateRange.Start.Month, this._noteCreationDateRange.Start.Day, 0, 0, 0, 0);
					DateTime end = new DateTime(this._noteCreationDateRange.End.Year, this._noteCreationDateRange.End.Month, this._noteCreationDateRange.End.Day, 23, 59, 59, 997);
					// The upper bound is taken as open when End is DateTime.MaxValue, or when End
					// is DateTime.MinValue, which ValidNoteCreationDateRange also counts as unset.
					if ((this._noteCreationDateRange.Start.Ticks != DateTime.MinValue.Ticks) && (this._noteCreationDateRange.End.Ticks != DateTime.MaxValue.Ticks) && (this._noteCreationDateRange.End.Ticks != DateTime.MinValue.Ticks))
					{
						// The given date range is valid, so query for notes within that date range, inclusive.
						queryState.Builder.AppendFormat("nt.entrydate BETWEEN {0} AND {1}", DBUtils.GetSQLValue(props, start), DBUtils.GetSQLValue(props, end));
					}
					else if (this._noteCreationDateRange.Start.Ticks != DateTime.MinValue.Ticks)
					{
						// The specified date range has no upper bound, so join that into the query as well.
						queryState.Builder.AppendFormat("nt.entrydate >= {0}", DBUtils.GetSQLValue(props, start));
					}
					else
					{
						// The specified date range has no lower bound, so join that into the query as well.
						queryState.Builder.AppendFormat("nt.entrydate <= {0}", DBUtils.GetSQLValue(props, end));
					}
					queryState.Builder.Append(")");
				}

				if (this._noteTypes.Count == 0)
				{
					// Matches the FROM entries added when no note type was given; the clause also
					// uses the itd alias, which this element does not add, so the primary element
					// must use that alias.
					queryState.Builder.Append(" AND uxug.usernum = ? AND ugnt.usergroupnum = uxug.usergroupnum AND nt.notetypenum = ugnt.notetypenum AND itd.itemnum = nt.itemnum");
					queryState.AddParameter(DataType.Numeric, this._currentUserID);
				}

				// Add this only if non admin user tries to manually search for the annotation and 
				// there is no dependence on type for searching this should be added below the one done for usergroup
				if (!this._session.User.IsManagerOrAdministrator && !this._session.User.IsServiceAccount)
				{
					// notetypenum = notetypenum and either the note isn't hidden or it's something that the user can view
					if(OnBaseDatabase.GetOnBaseDatabaseProperties(this._session.DataSourceName).DatabaseProvider == DatabaseProvider.Oracle)
						queryState.Builder.AppendFormat(" AND ((nt.notetypenum = ntt.notetypenum) AND ((((BITAND(nt.noteflags, {0}) = {0}) OR (BITAND(ntt.notedisplayflag, {0}) = {0})) AND nt.usernum = {1}) OR (BITAND(nt.noteflags, {0}) = 0) AND (BITAND(ntt.notedisplayflag, {0}) = 0)))", 64, this._currentUserID);
					else
						queryState.Builder.AppendFormat(" AND ((nt.notetypenum = ntt.notetypenum) AND (((nt.noteflags & {0} = {0} OR ntt.notedisplayflag & {0} = {0}) AND nt.usernum = {1}) OR (nt.noteflags & {0} = 0 AND ntt.notedisplayflag & {0} = 0)))", 64, this._currentUserID);
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a group by clause column sql snippet for this element
		/// </summary>
		/// <param name="queryState">Current query state</param>
		/// <param name="desc">Query clause descriptiob object</param>
		/// <param name="index">Zero-based index representing which column in the group by clause this element is responsible for</param>
		/// <returns>True if a column was generated.  False if the column that the index represents cannot be added to the group by clause because the required tables or columns do yet exist.</returns>
		/// <remarks>
		/// The query element may choose not to support a particular column of the group by clause.  Returning false and making no changes to the queryState or builder in the case of the column cutting out is supported.
		/// A snippet of sql generated by this element may not use the same alias as return by the Alias property.  The element may require more than one internal alias.
		/// However this is not recommended.
		/// </remarks>
		/// <example>
		/// If an element returns 3 for the GroupByColumnCount index 0 is the first column.
		/// GetGroupByClauseColumn(queryState, desc, 0) - Get the first column
		/// GetGroupByClauseColumn(queryState, desc, 1) - Get the second column
		/// GetGroupByClauseColumn(queryState, desc, 2) - Get the third column.
		/// </example>
		public override bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			return this.handleSortAndGroupByClauseColumns(false, queryState, desc, index);
		}

		#region private methods

		/// <summary>
		/// Handles sort and group by clauses
		/// </summary>
		/// <param name="sqlAlias">If set the SQL generated will contain the proper alias of the returned value otherwise the generated SQL will be free of aliases</param>
		/// <param name="queryState">Query state</param>
		/// <param name="desc">Query clause description object</param>
		/// <param name="index">Index value</param>
		private bool handleSortAndGroupByClauseColumns(bool sqlAlias, QueryGeneratorState queryState, QueryClauseDescription desc, long index)
		{
			// check arguments
			if (index < 0 || index > 5)
				throw new ArgumentException(String.Format("Invalid index ({0}) specified", index), "index");

			// build sql
			switch (index)
			{
				case 0:
					if (this.NoteText)
					{
						queryState.Builder.Append(NOTE_TEXT_COLUMN);
						return true;
					}
					else if (this.NoteTypeName)
					{
						if (!this.LoadTranslations)
						{
							queryState.Builder.Append(NOTE_TYPE_NAME_COLUMN);
						}
						else
						{
							queryState.Builder.Append(TRANSLATED_NOTE_TYPE_NAME_COLUMN);

							if (sqlAlias)
							{
								queryState.Builder.Append(TRANSLATE_NOTE_TYPE_NAME_ALIAS);
							}
						}
						return true;
					}
					else if (this.NoteID)
					{
						queryState.Builder.Append(NOTE_ID_COLUMN);
						return true;
					}
					else if (this.NotePageNumber)
					{
						queryState.Builder.Append(NOTE_PAGE_NUMBER_COLUMN);
						return true;
					}
					else if (this.NoteRevision)
					{
						queryState.Builder.Append(NOTE_REVISION_COLUMN);
						return true;
					}
					else if(this.NoteCount && sqlAlias)
					{
						queryState.Builder.Append(NOTE_COUNT_COLUMN);
						return true;
					}
					break;
				case 1:
					if (this.NoteTypeName && this.NoteText)
					{
						if (!this.LoadTranslations)
						{
							queryState.Builder.Append(NOTE_TYPE_NAME_COLUMN);
						}
						else
						{
							queryState.Builder.Append(TRANSLATED_NOTE_TYPE_NAME_COLUMN);

							if (sqlAlias)
							{
								queryState.Builder.Append(TRANSLATE_NOTE_TYPE_NAME_ALIAS);
							}
						}
						return true;
					}
					else if (this.NoteID)
					{
						if (this.NoteText || this.NoteTypeName)
						{
							queryState.Builder.Append(NOTE_ID_COLUMN);
							return true;
						}
					}
					if (this.NotePageNumber)
					{
						if (this.NoteText || this.NoteTypeName || this.NoteID)
						{
							queryState.Builder.Append(NOTE_PAGE_NUMBER_COLUMN);
							return true;
						}
					}
					if (this.NoteRevision)
					{
						if (this.NoteText || this.NoteTypeName || this.NoteID || this.NotePageNumber)
						{
							queryState.Builder.Append(NOTE_REVISION_COLUMN);
							return true;
						}
					}
					if (this.NoteCount && sqlAlias)
					{
						if (this.NoteText || this.NoteTypeName || this.NoteID || this.NotePageNumber || this.NoteRevision)
						{
							queryState.Builder.Append(NOTE_COUNT_COLUMN);
							return true;
						}
					}
					break;
				case 2:
					if (this.NoteID && this.NoteText && this.NoteTypeName)
					{
						queryState.Builder.Append(NOTE_ID_COLUMN);
						return true;
					}
					else if (this.NotePageNumber)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;

						// Page number is at index 2 only when exactly two of the earlier columns
						// are selected.
						if (selectedColumnCount == 2)
						{
							queryState.Builder.Append(NOTE_PAGE_NUMBER_COLUMN);
							return true;
						}
					}
					if (this.NoteRevision)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;
						if (this.NotePageNumber)
							selectedColumnCount++;

						if (selectedColumnCount == 2)
						{
							queryState.Builder.Append(NOTE_REVISION_COLUMN);
							return true;
						}
					}
					if (this.NoteCount && sqlAlias)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;
						if (this.NotePageNumber)
							selectedColumnCount++;
						if (this.NoteRevision)
							selectedColumnCount++;

						if (selectedColumnCount == 2)
						{
							queryState.Builder.Append(NOTE_COUNT_COLUMN);
							return true;
						}
					}
					break;
				case 3:
					if (this.NotePageNumber && this.NoteText && this.NoteTypeName && this.NoteID)
					{
						queryState.Builder.Append(NOTE_PAGE_NUMBER_COLUMN);
						return true;
					}
					else if (this.NoteRevision)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;
						if (this.NotePageNumber)
							selectedColumnCount++;

						if (selectedColumnCount == 3)
						{
							queryState.Builder.Append(NOTE_REVISION_COLUMN);
							return true;
						}
					}
					if (this.NoteCount && sqlAlias)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;
						if (this.NotePageNumber)
							selectedColumnCount++;
						if (this.NoteRevision)
							selectedColumnCount++;

						if (selectedColumnCount == 3)
						{
							queryState.Builder.Append(NOTE_COUNT_COLUMN);
							return true;
						}
					}
					break;
				case 4:
					if (this.NoteRevision && this.NoteText && this.NoteTypeName && this.NoteID && this.NotePageNumber)
					{
						queryState.Builder.Append(NOTE_REVISION_COLUMN);
						return true;
					}
					else if (this.NoteCount && sqlAlias)
					{
						int selectedColumnCount = 0;
						if (this.NoteText)
							selectedColumnCount++;
						if (this.NoteTypeName)
							selectedColumnCount++;
						if (this.NoteID)
							selectedColumnCount++;
						if (this.NotePageNumber)
							selectedColumnCount++;
						if (this.NoteRevision)
							selectedColumnCount++;

						if (selectedColumnCount == 4)
						{
							queryState.Builder.Append(NOTE_COUNT_COLUMN);
							return true;
						}
					}
					break;
				case 5:
					if (this.NoteCount && sqlAlias)
					{
						queryState.Builder.Append(NOTE_COUNT_COLUMN);
						return true;
					}
					break;
			}

			// Reached when no selected column falls at this index, for example the count column
			// during a group-by pass.
			return false;
		}

		#endregion

		#region private members

		private bool _primary = true;
		private List<NoteType> _noteTypes = new List<NoteType>();
		private List<String> _noteText = new List<string>();
		private UserInfo _noteOwner;
		private DateRange _noteCreationDateRange;
		private long _currentUserID;
		private Session _session;
		private NoteQueryColumns _displayColumns;

		#endregion
	}
}
