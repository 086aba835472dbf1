/*
 * Fills a Word meeting template with an agenda, full minutes or a minutes summary and returns the
 * result as a stream. Generate loads the template bytes, then GenerateDocument opens them with
 * OpenXML and reads marker tags that set the insertion point and options. It then walks the
 * section tree depth-first, inserting template tables for each section, item, minute, motion, vote
 * and roll call and replacing their <tag> placeholders. The meeting lists and option flags live in
 * fields that the table helpers read, so they must be set before the walk begins. Afterwards
 * document-wide meeting tags, leftover field tags and roll call tags are replaced, and the output
 * passes through the Word converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Logging;
using Meldanix.Rendering.Convertors;
using Meldanix.Applications.AgendaMinutes.Common;
using DataAccess = Meldanix.Core.Applications.AgendaMinutes.Data.DataAccess;
using Settings = Meldanix.Core.Applications.AgendaMinutes.Data.Settings;
using VoteType = Meldanix.Applications.AgendaMinutes.Common.MotionVoteType;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration
{
	/// <summary>
	/// One instance serves one meeting. The constructor reads display settings and spacing options,
	/// and each GenerateDocument call resets _compileType and _openXML, so calls on one instance
	/// must not overlap.
	/// </summary>
	public class MeetingDocument
	{
		/// <summary>
		/// Summary follows the minutes path, but AddMinutesMotionsVotes skips Overall minutes for
		/// it, keeping actions, motions and votes.
		/// </summary>
		public enum CompileType
		{
			Agenda,
			Minutes,
			Summary
		}

		/// <summary>
		/// Role filter used by MatchesVotingCheck: AnyRights accepts everyone, while Voting and
		/// NonVoting require a role with or without voting rights.
		/// </summary>
		private enum VotingPrivileges
		{
			AnyRights,
			Voting,
			NonVoting
		}

		private const string INVALID_COMPILE_TYPE = "Invalid compile type";
		/// <summary>
		/// The {0} argument is the meeting's NextMeetingTypeID, logged when no next meeting is
		/// found.
		/// </summary>
		private const string WARN_NO_MEETINGTYPE_FOUND = "Document Generation Warning:  Could not retrieve value for next meeting type id:{0}";

		private readonly Session _session;
		private DataAccess _dataAccess;
		private MinutesDataAccess _minutesDataAccess;
		/// <summary>
		/// Assigned only inside GenerateDocument's using block and disposed when it ends; every
		/// helper that inserts or edits tables depends on it being open.
		/// </summary>
		private OpenXML _openXML;
		/// <summary>
		/// Set at the start of each GenerateDocument call and read by the section, item and minutes
		/// helpers to decide which blocks to emit.
		/// </summary>
		private CompileType _compileType;
		/// <summary>
		/// Meeting-wide lists loaded by GenerateMinutes; the Agenda path leaves them unset, and the
		/// helpers that read them run only for Minutes or Summary.
		/// </summary>
		private RollCallWithItemsList _rollCalls;
		private MeetingMemberList _members;
		private MinuteList _minutes;
		private MinutesMotionsList _motions;
		private MotionResultTypeList _motionResults;
		private MinutesMotionVoteList _motionVotes;
		private MinutesVoteList _votes;
		private SponsorList _sponsors;
		private RoleList _roles;
		private AttendanceStatusTypeList _attendanceStatusType;
		/// <summary>
		/// Template tables located by FindTemplateTables; each insert passes one of these to
		/// InsertTable as the pattern for the new table.
		/// </summary>
		private TemplateTables _templateTables = new TemplateTables();
		/// <summary>
		/// Standard .NET short date and short time patterns, replaced by the first settings row
		/// when one exists.
		/// </summary>
		private string _dateFormat = "d";
		private string _timeFormat = "t";
		private TextInfo _titleCaseAgent;
		/// <summary>
		/// Maps item level to the number of blank lines before a first child (children) or before
		/// later siblings; GetLineSpacing uses 1 for a level with no entry.
		/// </summary>
		private SortedList _lineSpacingBeforeChildren = new SortedList();
		private SortedList _lineSpacingBeforeSiblings = new SortedList();
		/// <summary>
		/// Spacing before each kind of minutes table; 1 unless a compile option overrides it.
		/// </summary>
		private int _lineSpacingBeforeActions = 1;
		private int _lineSpacingBeforeMinutes = 1;
		private int _lineSpacingBeforeMotions = 1;
		private int _lineSpacingBeforeVotes = 1;
		private int _lineSpacingBeforeRollCall = 1;
		/// <summary>
		/// Set from a &lt;closed_session exclude="..."&gt; tag; both default to false, so
		/// closed-session content is included unless the template asks otherwise.
		/// </summary>
		private bool _excludeClosedSessionSections;
		private bool _excludeClosedSessionItems;

		/// <summary>
		/// A single combined roll call table by default; the roll_call_options tag can switch to
		/// four split tables for present/absent and voting/non-voting members.
		/// </summary>
		private bool _useSingleRollCallTable = true;

		private AgendaUnityFormsModule _agendaUnityFormsModule;
		/// <summary>
		/// Created on first use, so documents without form-backed items never build the module.
		/// </summary>
		private AgendaUnityFormsModule AgendaUnityFormsModule =>
			_agendaUnityFormsModule ?? (_agendaUnityFormsModule = new AgendaUnityFormsModule(_session));

		/// <summary>
		/// Loaded at construction and used only as context for form-field tag values;
		/// GenerateDocument loads its own copy of the meeting for the other tags.
		/// </summary>
		private Meeting _meeting;

		/// <summary>
		/// Localized labels fetched once, when the object is constructed. They are the fallback
		/// when no configured description exists and the text shown for empty sponsor and voter
		/// lists.
		/// </summary>
		private string MOTION_RESULT_PASSED = Meldanix.Localization.Strings.GetString("STR_AM_MOTION_RESULT_PASSED");
		private string MOTION_RESULT_FAILED = Meldanix.Localization.Strings.GetString("STR_AM_MOTION_RESULT_FAILED");
		private string MOTION_RESULT_PENDING = Meldanix.Localization.Strings.GetString("STR_AM_MOTION_RESULT_PENDING");
		private string ROLLCALL_PRESENT = Meldanix.Localization.Strings.GetString("STR_AM_ROLLCALL_PRESENT");
		private string ROLLCALL_ABSENT = Meldanix.Localization.Strings.GetString("STR_AM_ROLLCALL_ABSENT");
		private string ROLLCALL_REMOTE = Meldanix.Localization.Strings.GetString("STR_AM_ROLLCALL_REMOTE");
		private string ROLLCALL_EXCUSED = Meldanix.Localization.Strings.GetString("STR_AM_ROLLCALL_EXCUSED");
		private string ROLLCALL_OTHER = Meldanix.Localization.Strings.GetString("STR_AM_ROLLCALL_OTHER");
		private string NO_VOTES = Meldanix.Localization.Strings.GetString("STR_AM_NO_VOTES");
		private string NO_SPONSORS = Meldanix.Localization.Strings.GetString("STR_AM_NO_SPONSORS");

		#region Constructor

		/// <summary>
		/// Reads what stays fixed across compiles; the lists that depend on the outline type are
		/// loaded later, in GenerateMinutes.
		/// </summary>
		public MeetingDocument(Session session, long meetingID)
		{
			_session = session;
			_dataAccess = new DataAccess(_session);
			_minutesDataAccess = new MinutesDataAccess(_session);

			// The current thread culture's TextInfo, captured at construction.
			_titleCaseAgent = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo;

			//Get the meeting object
			_meeting = _dataAccess.GetMeeting(meetingID);

			// Only the first settings row is used.
			SettingList settings = Settings.GetSettings(_session);

			if (settings != null && settings.Count > 0)
			{
				_dateFormat = settings[0].DateFormat;
				_timeFormat = settings[0].TimeFormat;
			}

			//These are for legacy data, we grab the default line spacing that was set
			CompileOptionList compileOptionList =
				CompileOption.GetCompileOptions(_session, meetingID);

			if (compileOptionList != null && compileOptionList.Count > 0)
			{
				foreach (CompileOption objCompileOption in compileOptionList)
				{
					// Sibling and child spacing are stored per level. SortedList.Add throws on a
					// repeated level for the same option type, which aborts construction. The
					// other options keep the last value seen.
					switch ((CompileOptionEnum)objCompileOption.OptionType)
					{
						case CompileOptionEnum.SiblingSpacing:
							_lineSpacingBeforeSiblings.Add((int)objCompileOption.ItemLevel, (int)objCompileOption.Value);
							break;
						case CompileOptionEnum.ChildSpacing:
							_lineSpacingBeforeChildren.Add((int)objCompileOption.ItemLevel, (int)objCompileOption.Value);
							break;
						case CompileOptionEnum.ActionSpacing:
							_lineSpacingBeforeActions = (int)objCompileOption.Value;
							break;
						case CompileOptionEnum.MinutesSpacing:
							_lineSpacingBeforeMinutes = (int)objCompileOption.Value;
							break;
						case CompileOptionEnum.MotionsSpacing:
							_lineSpacingBeforeMotions = (int)objCompileOption.Value;
							break;
						case CompileOptionEnum.VotesSpacing:
							_lineSpacingBeforeVotes = (int)objCompileOption.Value;
							break;
					}
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Static entry point that reports failure through exReturn instead of throwing: on any
		/// exception it returns false with documentID 0 and a null stream.
		/// </summary>
		public static bool GenerateDocument(
			Session session,
			long meetingID,
			MinutesDocumentTemplate template,
			CompileType compileType,
			out long documentID,
			out Stream documentStream,
			out Exception exReturn)
		{
			exReturn = null;
			documentID = 0;
			documentStream = null;
			bool pdfRequested = false;

			try
			{
				MeetingDocument objMeetingDoc = new MeetingDocument(session, meetingID);

				// Generate takes the template source from ItemID or StyleSheet and throws
				// ArgumentException when neither is set; the catch below turns that into a false
				// return.
				documentStream = objMeetingDoc.Generate(meetingID, template, compileType);

				Services.Module objModule = new Services.Module(session);
				if (pdfRequested)
				{
					documentStream = objModule.ConvertToPdf(documentStream);
					documentID = 0;
				}

				// When the template's archive flag is set, the document is stored through
				// ArchiveMinutesDocument and only its ID is returned. documentStream is cleared,
				// so the caller gets either an ID or a stream, never both.
				if (template.IsSaveToOnbase)
				{
					var objDocument = objModule.ArchiveMinutesDocument(documentStream, meetingID, template, pdfRequested);
					documentID = objDocument.ID;
					documentStream = null;
				}

				return true;
			}
			catch (Exception ex)
			{
				exReturn = ex;
				documentID = 0;
				documentStream = null;
				return false;
			}
		}



		/// <summary>
		/// An overloaded method that uses the template's value to determine which type of document to generate
		/// </summary>
		/// <param name="meetingId"></param>
		/// <param name="template"></param>
		/// <returns>A filled out document in the form of a memory stream</returns>
		public MemoryStream Generate(long meetingId, MeetingDocumentTemplate template)
		{
			MemoryStream stream;
			// A stored document revision takes precedence over a stylesheet file path. With
			// neither, the template name is logged before the exception is thrown.
			if (template.DocumentId > 0)
			{
				stream = StreamUtility.GetStreamFromLatestRevision<MemoryStream>(_session, template.DocumentId, false);
			}
			else if (StringUtils.IsNotNullOrEmpty(template.StyleSheet))
			{
				// StyleSheet is read here as a file path.
				stream = StreamUtility.GetStreamFromFile<MemoryStream>(template.StyleSheet);
			}
			else
			{
				ErrorViewerWriter.WriteMessage("Template, " + template.Name + ", configuration missing a template source.");
				throw new InvalidConfigurationException("Invalid template source");
			}

			CompileType compileType;
			// A DocGenType outside Agenda, Minutes and Summary is logged with the template name
			// and rejected.
			switch ((DocGenType)template.DocGenType)
			{
				case DocGenType.Agenda:
					compileType = CompileType.Agenda;
					break;
				case DocGenType.Minutes:
					compileType = CompileType.Minutes;
					break;
				case DocGenType.Summary:
					compileType = CompileType.Summary;
					break;
				default:
					ErrorViewerWriter.WriteMessage($"Template, {template.Name}, configuration using an invalid compile type: {template.DocGenType}.");
					throw new InvalidConfigurationException(INVALID_COMPILE_TYPE);
			}

			return GenerateInternal(meetingId, stream, compileType);
		}

		/// <summary>
		/// Generate document, return a memory stream containing the MinutesDocumentTemplate.
		/// The specified compileType determines if it's a full Agenda, full Minutes, or partial Minutes (Summary).
		/// </summary>
		/// <param name="meetingId"></param>
		/// <param name="template"></param>
		/// <param name="compileType"></param>
		/// <returns></returns>
		public MemoryStream Generate(long meetingId, MinutesDocumentTemplate template, CompileType compileType)
		{
			MemoryStream stream = null;

			// Same source precedence as the other overload, but the compile type comes from the
			// caller, and a missing source throws ArgumentException without logging.
			if (template.ItemID > 0)
			{
				stream = StreamUtility.GetStreamFromLatestRevision<MemoryStream>(_session, template.ItemID, false);
			}
			else if (StringUtils.IsNotNullOrEmpty(template.StyleSheet))
			{
				stream = StreamUtility.GetStreamFromFile<MemoryStream>(template.StyleSheet);
			}
			else
			{
				throw new ArgumentException("template is invalid");
			}

			return GenerateInternal(meetingId, stream, compileType);
		}

		/// <summary>
		/// Replace any bookmarks in a document with hyperlinks
		/// </summary>
		/// <param name="meetingID"></param>
		/// <param name="pageDataStream"></param>
		public static MemoryStream ReplaceBookmarksWithHyperlinks(long meetingID, Stream pageDataStream)
		{
			// Edits a copy, so the caller's stream is only rewound, not changed. Returns null when
			// the data can't be opened as an OpenXML package.
			MemoryStream stream = new MemoryStream();

			try
			{
				pageDataStream.Seek(0, SeekOrigin.Begin);
				StreamUtils.CopyStreamToStream(pageDataStream, stream);
				stream.Seek(0, SeekOrigin.Begin);

				using (OpenXML openXML = new OpenXML())
				{
					openXML.OpenDocument(stream);

					// Only bookmarks named S<id> or I<id> with a numeric tail yield an ID above 0;
					// other bookmarks are left alone. For example, bookmark S42 becomes a link
					// that calls loadAgendaItem(42,true).
					foreach (OpenXML.Bookmark bookmark in openXML.GetAllValidBookmarks())
					{
						long sectionOrItemID = AgendaMinutes.DocumentGeneration.MeetingDocument.ExtractBookmarkSectionOrItemId(bookmark.Start);
						if (sectionOrItemID > 0)
						{
							openXML.AddHyperlink(bookmark, MeetingDocument.GetPublishedDocumentHyperlinkURL(sectionOrItemID, AgendaMinutes.DocumentGeneration.MeetingDocument.BookmarkIsForSection(bookmark.Start)), true, null);
						}
					}
				}

				// Rewound so the caller reads the edited package from the start.
				stream.Seek(0, SeekOrigin.Begin);
			}
			catch (FileFormatException ex)
			{
				//This can occur when someone is updating a node using a file format which the MeetingDocument can't open up
				TraceLogWriter.Write($"ReplaceBookmarksWithHyperlinks: A file in a non-OpenOffice format was detected. Operation will continue, but no bookmark replacement will occur. (Exception Message: {ex.Message})");
				// Only FileFormatException is handled here; any other exception propagates to the
				// caller.
				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
			}

			return stream;
		}

		#endregion

		#region Core Document Generation Methods

		private MemoryStream GenerateInternal(long meetingId, MemoryStream stream, CompileType compileType)
		{
			MemoryStream returnStream = null;

			// GenerateDocument edits the template stream in place and returns that same object; it
			// is rewound so the converter reads from the start.
			returnStream = GenerateDocument(meetingId, stream, compileType);

			if (returnStream != null)
			{
				returnStream.Seek(0, SeekOrigin.Begin);
			}

			// The converter for the Word file type produces the final Open-format output. The
			// intermediate stream is disposed and the result copied into a new MemoryStream that
			// the caller owns.
			FileType fileType = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.Word);

			Stream convertedStream = ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID).ConvertTo(returnStream, TargetFileType.Open, null);

			if (convertedStream != null)
			{
				returnStream.Close();
				returnStream.Dispose();

				returnStream = new MemoryStream();
				StreamUtils.CopyStreamToStream(convertedStream, returnStream);
				convertedStream.Dispose();
			}
			else
			{
				// A null result from the converter is treated as a failed compile.
				throw new Exception("Document failed to compile during WordConverter.ConvertTo()");
			}

			return returnStream;
		}

		//Handles the steps to actually create the Document
		private MemoryStream GenerateDocument(long meetingID, MemoryStream stream, CompileType compileType)
		{
			// Kept in a field because the helpers called during the walk read it instead of taking
			// it as a parameter.
			_compileType = compileType;

			MemoryStream returnStream = stream;

			Meeting objCurrentMeeting = _dataAccess.GetMeeting(meetingID);
			// May be null; ReplaceMeetingTags then hides the next_meeting blocks and logs a
			// warning.
			Meeting objNextMeeting = _dataAccess.GetNextMeeting(objCurrentMeeting);

			// The local alias and _openXML are the same object. It is disposed when the block
			// ends, so no helper may use _openXML after this method returns.
			using (OpenXML openXML = _openXML = new OpenXML())
			{
				//Open the template document, look for, and replace key "bookmark" tags
				_openXML.OpenDocument(returnStream);
				// These scans must run before the walk. FindMeetingBodyTag sets where tables are
				// inserted, FindTemplateTables captures the patterns, and the closed-session and
				// roll-call option tags set the flags the walk reads.
				FindMeetingBodyTag();
				_templateTables.FindTemplateTables(_openXML);
				FindClosedSessionTags();
				FindRollCallOptionsTag();

				switch (compileType)
				{
					case CompileType.Agenda:
						GenerateAgenda(objCurrentMeeting);
						break;
					case CompileType.Minutes:
						GenerateMinutes(objCurrentMeeting);
						break;
					case CompileType.Summary:
						GenerateSummary(objCurrentMeeting);
						break;
					default:
						throw new Exception(INVALID_COMPILE_TYPE);
				}

				// Document-wide replacements run after the walk so they also reach tags inside the
				// inserted tables. ReplaceEmptyFieldTags then blanks field tags no item filled,
				// and ReplaceRollCallTag(true) removes any remaining <roll_call> text, which for
				// an Agenda is every occurrence.
				ReplaceMeetingTags(objCurrentMeeting, objNextMeeting);
				ReplaceEmptyFieldTags();
				ReplaceRollCallTag(true);
				_openXML.CloseDocument();
			}

			return returnStream;
		}

		//Generates an Agenda type document
		private void GenerateAgenda(Meeting meeting)
		{
			// Sections come from the agenda outline; if that outline has none, the meeting's plain
			// section list is used instead. Items always come from the outline.
			OutlineType outlineType = OutlineType.Agenda;

			//Get the agenda sections for given meeting, outline type
			AgendaSectionList objAgendaSectionList = Meeting.GetAgendaSectionList(_session, meeting.ID, outlineType);

			if (objAgendaSectionList.Count() == 0)
			{
				objAgendaSectionList = _dataAccess.GetAgendaSections(meeting.ID);
			}

			AgendaItemList objAgendaItemList = Meeting.GetAgendaItemList(_session, meeting.ID, outlineType);

			// Stays false until a top-level section is actually rendered, so a hidden empty first
			// section doesn't change the spacing of the first visible one. GetLineSpacing(0,false)
			// reads child spacing for level 0, and (0,true) reads sibling spacing for level 1.
			bool bItemsAdded = false;
			foreach (AgendaSection objAgendaSection in GetChildSections(objAgendaSectionList, 0, _excludeClosedSessionSections))
			{
				bool isHideIfEmpty = FlagUtility.IsFlagSet(objAgendaSection.Flags, AgendaSectionFlags.HideIfEmpty);
				if (AddSection(objAgendaSectionList, objAgendaItemList, objAgendaSection, string.Empty, 1, GetLineSpacing(0, bItemsAdded), isHideIfEmpty))
				{
					bItemsAdded = true;
				}
			}

			// Runs after every table is inserted, so template tables placed below the
			// <end_formatting> marker stay available for the whole walk.
			RemoveFormattingTables();
		}

		private void GenerateMinutes(Meeting meeting)
		{
			// The minutes outline is used when the meeting has one; otherwise the minutes are
			// built on the agenda outline.
			OutlineType outlineType = OutlineType.Agenda;
			if (Meeting.DoesMinutesOutlineExist(_session, meeting.ID))
			{
				outlineType = OutlineType.Minutes;
			}

			AgendaSectionList objAgendaSectionList = Meeting.GetAgendaSectionList(_session, meeting.ID, outlineType);

			if (objAgendaSectionList.Count() == 0)
			{
				objAgendaSectionList = _dataAccess.GetAgendaSections(meeting.ID);
			}

			AgendaItemList objAgendaItemList = Meeting.GetAgendaItemList(_session, meeting.ID, outlineType);

			// Loaded once into fields, so each section and item later filters these lists in
			// memory instead of querying per item.
			_rollCalls = RollCall.GetMeetingRollCallList(_session, meeting.ID, outlineType);
			_members = Member.GetMemberList(_session, meeting.ID);
			_minutes = Minute.GetMeetingMinuteList(_session, meeting.ID, outlineType);
			_motions = MinutesMotion.GetMeetingMotionsList(_session, meeting.ID, outlineType);
			_motionVotes = MinutesMotionVote.GetMeetingMotionVoteList(_session, meeting.ID, outlineType);
			// With no stored motion votes, a placeholder is created for each motion, carrying the
			// motion's ID and Sequence. Each motion then still gets a vote table, sorted right
			// after it.
			if (_motionVotes.Count() == 0)
			{
				foreach (MinutesMotion objMot in _motions)
				{
					MinutesMotionVote objMotionVote = new MinutesMotionVote();
					objMotionVote.MotionID = objMot.ID;
					objMotionVote.Sequence = objMot.Sequence;
					_motionVotes.Add(objMotionVote);
				}
			}

			_motionResults = MotionResultTypeList.GetMotionResultTypeList(_session);
			_votes = MinutesVote.GetMeetingVotesList(_session, meeting.ID, outlineType);
			_sponsors = Sponsor.GetMeetingItemSponsors(_session, meeting.ID, outlineType);
			_roles = Data.Role.GetRoleList(_session);
			_attendanceStatusType = AttendanceStatusType.GetAttendanceStatusTypeList(_session);

			// A roll call is built from member statuses only when none is stored and at least one
			// member has a status above 0.
			if (_rollCalls == null || _rollCalls.Count == 0)
			{
				if (_members.Any(m => m.Status > 0))
				{
					AddLegacyRollCall();
				}
			}

			bool bItemsAdded = false;

			// Unlike the agenda path, bItemsAdded becomes true after the first top-level section
			// even when AddSection rendered nothing for it.
			foreach (AgendaSection objAgendaSection in GetChildSections(objAgendaSectionList, 0, _excludeClosedSessionSections))
			{
				bool isHideIfEmpty = FlagUtility.IsFlagSet(objAgendaSection.Flags, AgendaSectionFlags.HideIfEmpty);
				AddSection(objAgendaSectionList, objAgendaItemList, objAgendaSection, string.Empty, 1, GetLineSpacing(0, bItemsAdded), isHideIfEmpty);
				bItemsAdded = true;
			}

			RemoveFormattingTables();

			// Runs after the walk because it moves the insertion point to the <roll_call>
			// paragraph to insert the meeting-level roll call.
			ReplaceRollCallTag();
		}

		private void GenerateSummary(Meeting meeting)
		{
			// Same loading and walk as minutes; the only difference is _compileType, which
			// GenerateDocument has already set to Summary.
			GenerateMinutes(meeting);
		}

		/// <summary>
		/// Returns a deferred query ordered by Sequence; a parent ID of 0 selects the top-level
		/// sections. The query is re-evaluated each time it is enumerated.
		/// </summary>
		private static IEnumerable<AgendaSection> GetChildSections(AgendaSectionList agendaSectionList, long parentSectionID, bool excludeClosedSessionSections)
		{
			IEnumerable<AgendaSection> childAgendaSections = null;
			if (excludeClosedSessionSections)
			{
				childAgendaSections =
					(from section in agendaSectionList
					 where section.ParentID == parentSectionID && !section.IsClosedSession
					 orderby section.Sequence
					 select section);
			}
			else
			{
				childAgendaSections =
					(from section in agendaSectionList
					 where section.ParentID == parentSectionID
					 orderby section.Sequence
					 select section);
			}
			return childAgendaSections;
		}

		/// <summary>
		/// AddSection only checks whether the result is above 0. Each direct non-section item
		/// counts 1. For each child section, the running total of subtree counts plus 1 is added
		/// once that total is positive, so a branch of empty sections counts 0. Example: a parent
		/// with no items and one child section holding 2 items returns 2 + 1 = 3.
		/// </summary>
		private static long GetSectionChildCount(AgendaSectionList agendaSectionList, AgendaItemList agendaItemList, long parentSectionID, bool excludeClosedSessionSections, bool excludeClosedSessionItems)
		{
			long totalChildren = 0;
			long totalChildrenGenerations = 0;

			IEnumerable<AgendaSection> childAgendaSections = null;
			if (excludeClosedSessionSections)
			{
				childAgendaSections =
					from section in agendaSectionList
					where section.ParentID == parentSectionID && !section.IsClosedSession
					select section;
			}
			else
			{
				childAgendaSections =
					from section in agendaSectionList
					where section.ParentID == parentSectionID
					select section;
			}

			foreach (AgendaSection objAgendaSection in childAgendaSections)
			{
				totalChildren += GetSectionChildCount(agendaSectionList, agendaItemList, objAgendaSection.ID, excludeClosedSessionSections, excludeClosedSessionItems);

				if (totalChildren > 0)
				{
					totalChildrenGenerations += totalChildren + 1;
				}
			}

			// A null item list leaves only the contribution of the child sections.
			if (agendaItemList != null)
			{
				if (excludeClosedSessionItems)
				{
					totalChildrenGenerations += (from item in agendaItemList
												 where item.SectionID == parentSectionID && !item.IsSection && !item.IsClosedSession
												 select item).Count();
				}
				else
				{
					totalChildrenGenerations += (from item in agendaItemList
												 where item.SectionID == parentSectionID && !item.IsSection
												 select item).Count();
				}
			}

			return totalChildrenGenerations;
		}

		/// <summary>
		/// A null list gives an empty list instead of null, so callers can enumerate without
		/// checking.
		/// </summary>
		private static IEnumerable<AgendaItem> GetAgendaItems(AgendaItemList agendaItemList, long sectionID, bool excludeClosedSessionItems)
		{
			IEnumerable<AgendaItem> agendaItems = null;
			if (agendaItemList != null)
			{
				if (excludeClosedSessionItems)
				{
					agendaItems = (from item in agendaItemList
								   where item.SectionID == sectionID && !item.IsSection && !item.IsClosedSession
								   orderby item.Sequence
								   select item);
				}
				else
				{
					agendaItems = (from item in agendaItemList
								   where item.SectionID == sectionID && !item.IsSection
								   orderby item.Sequence
								   select item);
				}
			}
			else
			{
				agendaItems = new AgendaItemList();
			}

			return agendaItems;
		}

		#endregion

		#region Tag Handling

		/// <summary>
		/// Makes the paragraph holding &lt;meeting_body&gt; the insertion point for the generated
		/// tables and removes the marker text. If the tag isn't found as a paragraph, the insertion
		/// point stays as OpenXML had it.
		/// </summary>
		private void FindMeetingBodyTag()
		{
			//Find the meeting_body tag
			OpenXmlElement element = _openXML.FindText("<meeting_body>", true, false);

			if (element != null && element is Paragraph)
			{
				_openXML.CurrentParagraph = (Paragraph)element;
				_openXML.ReplaceTag(_openXML.CurrentParagraph, "<meeting_body>", string.Empty);
			}
		}

		private void FindClosedSessionTags()
		{
			// The pattern needs whitespace and attributes after the name, so a bare
			// <closed_session> is ignored. The exclude value is checked by case-insensitive
			// substring, so exclude="sections,items" sets both flags.
			string regexClosedSession = string.Format(@"<{0}\s+.*?>", "closed_session");
			OpenXmlElement element = _openXML.FindText(regexClosedSession, false, true);
			if (element != null)
			{
				string tag = _openXML.GetXMLTag(element, "closed_session");
				if (!string.IsNullOrEmpty(tag))
				{
					string excludeAttribute = GetXmlAttribute(tag, "exclude");
					if (StringUtils.IsNotNullOrEmpty(excludeAttribute))
					{
						_excludeClosedSessionSections = StringUtils.Contains(excludeAttribute, "sections", StringComparison.CurrentCultureIgnoreCase);
						_excludeClosedSessionItems = StringUtils.Contains(excludeAttribute, "items", StringComparison.CurrentCultureIgnoreCase);
					}
				}
			}
		}

		/// <summary>
		/// Any tables and their contents added after
		/// the formatting tables tag (everything from the tag, to the end of the page),
		/// will be removed. The body's closing section properties (page setup, headers and
		/// footers) stay.
		/// </summary>
		private void RemoveFormattingTables()
		{
			// Deletion stops at the first SectionProperties sibling or at the last sibling. If the
			// marker is absent, nothing is removed.
			OpenXmlElement element = _openXML.FindText("<end_formatting>", false, false);

			if (element != null)
			{
				while (element != null && !(element is SectionProperties))
				{
					OpenXmlElement temp = element.NextSibling();
					element.Remove();
					element = temp;
				}
			}
		}

		#endregion

		#region AgendaSection and AgendaItem Display Functions

		/// <summary>
		/// Picks the template table by level and captions. InsertTable places it at the current
		/// insertion point with the given number of blank lines before it and returns the inserted
		/// table, which the caller then fills.
		/// </summary>
		private Table InsertSectionTable(string caption, string parentCaption, int level, int lineSpacingBefore)
		{
			Table insertTable = _templateTables.GetSectionTable(level, caption, parentCaption);
			return _openXML.InsertTable(insertTable, lineSpacingBefore);
		}

		/// <summary>
		/// Renders one section, recurses into its children, and returns whether anything was
		/// rendered. A section is skipped when it or an ancestor has HideIfEmpty and
		/// GetSectionChildCount finds nothing. isParentHideIfEmpty is passed down unchanged, so one
		/// flagged top-level section applies the rule to its whole subtree.
		/// </summary>
		private bool AddSection(AgendaSectionList agendaSectionList,
			AgendaItemList agendaItemList,
			AgendaSection section,
			string parentCaption,
			int level,
			int lineSpacingBefore,
			bool isParentHideIfEmpty = false
		)
		{
			bool sectionAdded = false;

			//insert the contents of the subsection table
			if (!(FlagUtility.IsFlagSet(section.Flags, AgendaSectionFlags.HideIfEmpty) || isParentHideIfEmpty) ||
				GetSectionChildCount(agendaSectionList, agendaItemList, section.ID, _excludeClosedSessionSections, _excludeClosedSessionItems) > 0)
			{
				AddSectionTable(section, agendaItemList, parentCaption, level, lineSpacingBefore);

				// In minutes, a section's own content belongs to the item that represents it
				// (IsSection true, same SectionID). That item's roll call and minutes follow the
				// section table.
				if (_compileType == CompileType.Minutes || _compileType == CompileType.Summary)
				{
					AgendaItem sectionItem =
						(from item in agendaItemList
						 where item.SectionID == section.ID && item.IsSection
						 select item).FirstOrDefault();

					if (sectionItem != null)
					{
						AddRollCall(_lineSpacingBeforeRollCall, sectionItem.ID);

						AddMinutesMotionsVotes(sectionItem);
					}
				}

				// Child sections and items share one SortedList keyed by Sequence. Sections go in
				// first, so on a tie the section keeps the number and the item is bumped: section
				// 2 and item 2 become keys 2 and 3, and an item with sequence 3 then moves to 4.
				SortedList lstAgendaItemsAndSections = new SortedList();

				foreach (AgendaSection childSection in GetChildSections(agendaSectionList, section.ID, _excludeClosedSessionSections))
				{
					lstAgendaItemsAndSections.Add(GetNextSequence(lstAgendaItemsAndSections, childSection.Sequence), childSection);
				}

				//Find the AgendaItems that belong to this section, and add them to the lstAgendaItemsAndSections.
				//When we sort this list, it will place the items and the sections in their correct sequence order.
				if (agendaItemList != null && agendaItemList.Count > 0)
				{
					foreach (AgendaItem agendaItem in GetAgendaItems(agendaItemList, section.ID, _excludeClosedSessionItems))
					{
						lstAgendaItemsAndSections.Add(
							GetNextSequence(lstAgendaItemsAndSections, agendaItem.Sequence), agendaItem);
					}
				}


				bool bDetailsAdded = false;

				// The first child gets child spacing for this level and each later child gets
				// sibling spacing for level + 1. bDetailsAdded is set even when a child section
				// rendered nothing.
				foreach (DictionaryEntry objItem in lstAgendaItemsAndSections)
				{
					if (objItem.Value is AgendaSection)
					{
						AddSection(agendaSectionList, agendaItemList, objItem.Value as AgendaSection, section.Name,
							level + 1, GetLineSpacing(level, bDetailsAdded), isParentHideIfEmpty);
					}
					else
					{
						// When closed-session items are excluded, every item directly inside a
						// closed-session section is dropped, including items that aren't marked
						// closed themselves.
						if (!section.IsClosedSession || (section.IsClosedSession && !_excludeClosedSessionItems))
						{
							AddItem(agendaItemList, objItem.Value as AgendaItem, section.Name, level + 1,
									GetLineSpacing(level, bDetailsAdded));
						}
					}

					bDetailsAdded = true;
				}

				sectionAdded = true;
			}

			return sectionAdded;
		}

		private void AddSectionTable(AgendaSection section, AgendaItemList agendaItemList, string parentCaption, int level, int lineSpacingBefore = 1)
		{
			// The <c> tag gets the section name plus a bookmark named S<id>, which
			// ReplaceBookmarksWithHyperlinks later reads back.
			Table bodyAppendTable = InsertSectionTable(section.Name, parentCaption, level, lineSpacingBefore);

			_openXML.ReplaceTagInNode(bodyAppendTable, "<#>", section.Number);
			_openXML.ReplaceTagInNode(bodyAppendTable, "<c>", section.Name, GetBookmarkId(true, section.ID));


			//Replace all the section properties
			SectionTextList textList = _dataAccess.GetSectionTextList(section.ID);

			// Each section text row becomes a <#Description> tag.
			foreach (var tagName in textList)
			{
				_openXML.ReplaceTagInNode(bodyAppendTable, $"<#{tagName.Description}>", tagName.Text);
			}

			//Get find the AgendaItem for a Partial or Full Minute list and get the sponsor names
			//This is only necessary on a Partial/Full Minute compile, and its
			//return is not necessary for an Agenda type compile
			if (_compileType == CompileType.Minutes || _compileType == CompileType.Summary)
			{
				AgendaItem sectionItem =
					(from item in agendaItemList
					 where item.SectionID == section.ID && item.IsSection
					 select item).FirstOrDefault();

				//This is a tag that will be searched for later, the format is 
				//<sponsors foo="value" bar="value"/>
				//for example <sponsors attendancestatus="1" voting="true"/> which gathers the 
				//attendees whose attendance status = 1 (present), and whose privilege level is voting
				string tag = _openXML.GetXMLTag(bodyAppendTable, "sponsors");

				// Sponsors come from the section's representing item; if there is no such item,
				// the sponsors tag stays in the table as written.
				if (sectionItem != null && !string.IsNullOrEmpty(tag))
				{
					_openXML.ReplaceTagInNode(bodyAppendTable, tag, GetSponsorNames(sectionItem.ID, tag));
				}
			}
			else
			{
				// For agendas only the bare <sponsors> form is blanked; a tag with attributes
				// doesn't match this literal.
				_openXML.ReplaceTagInNode(bodyAppendTable, "<sponsors>", string.Empty);
			}

			// CleanTable is the last step on each inserted table, after all of its tags are
			// replaced.
			_openXML.CleanTable(bodyAppendTable);
		}

		private Table InsertItemTable(string parentCaption, string itemTypeName, int level, int lineSpacingBefore)
		{
			Table insertTable = _templateTables.GetItemTable(level, itemTypeName, parentCaption);
			return _openXML.InsertTable(insertTable, lineSpacingBefore);
		}

		private void AddItem(AgendaItemList agendaItemList, AgendaItem agendaItem, string ParentCaption, int level, int lineSpacingBefore)
		{
			// For minutes, the item's own roll call (when there is one for it) and its minutes,
			// actions, motions and votes follow the item table.
			AddItemTable(agendaItem, ParentCaption, level, lineSpacingBefore);

			if (_compileType == CompileType.Minutes || _compileType == CompileType.Summary)
			{
				AddRollCall(_lineSpacingBeforeRollCall, agendaItem.ID);

				AddMinutesMotionsVotes(agendaItem);
			}
		}

		private void AddItemTable(AgendaItem agendaItem, string parentCaption, int level, int lineSpacingBefore = 1)
		{
			Table bodyAppendTable = InsertItemTable(parentCaption, agendaItem.AgendaItemTypeName, level, lineSpacingBefore);

			_openXML.ReplaceTagInNode(bodyAppendTable, "<#>", agendaItem.Number);

			// Also writes <c> with the item title and an I<id> bookmark; runs before <itemtype>
			// and the sponsors tag.
			ReplaceItemTitleAndFieldTags(agendaItem, bodyAppendTable);

			_openXML.ReplaceTagInNode(bodyAppendTable, "<itemtype>", agendaItem.AgendaItemTypeName);

			if (_compileType == CompileType.Minutes || _compileType == CompileType.Summary)
			{
				//This is a tag that will be searched for later, the format is 
				//<sponsors foo="value" bar="value"/>
				//for example <sponsors attendancestatus="1" voting="true"/> which gathers the 
				//attendees whose attendance status = 1 (present), and whose privilege level is voting
				string tag = _openXML.GetXMLTag(bodyAppendTable, "sponsors");

				if (!string.IsNullOrEmpty(tag))
				{
					_openXML.ReplaceTagInNode(bodyAppendTable, tag, GetSponsorNames(agendaItem.ID, tag));
				}
			}
			else
			{
				_openXML.ReplaceTagInNode(bodyAppendTable, "<sponsors>", string.Empty);
			}

			_openXML.CleanTable(bodyAppendTable);
		}

		private void ReplaceItemTitleAndFieldTags(AgendaItem agendaItem, Table table, bool addBookmarkForTitle = true)
		{
			// The title starts as the item's Title and may be replaced while the fields are read,
			// which is why <c> is written last.
			var titleText = agendaItem.Title;

			// Form-backed items take field values from their form instance. User-input fields go
			// through AgendaTagUtility, which can also change titleText by reference, and other
			// sources use the stored form value. The tag name is the form field ID.
			if (agendaItem.IsBackedByUnityForm)
			{
				FormInstance fi = AgendaUnityFormsModule.GetFormInstanceForAgendaItem(agendaItem);
				foreach (FormField field in fi.Form.Fields)
				{
					string fieldValue = null;
					if (((DataFormField) field).FieldSource == (long)FormFieldSource.UserInput)
					{
						fieldValue = AgendaTagUtility.GetAgendaItemFormFieldTagValue(_session, agendaItem, _meeting, ref titleText, fi, field);
					}
					else
					{
						fieldValue = AgendaFormsUtility.GetFormFieldValue(field, fi);
					}
					ReplaceFieldTag(table, field.ID, fieldValue);
				}
			}
			else
			{
				AgendaTextList fieldList = _dataAccess.GetAgendaTextList(agendaItem.ID);

				// Other items use their agenda text rows, tagged by Description. A row whose
				// TextTypeID matches the item type's designated title field replaces the title.
				long designatedTitleFieldTextNum = _dataAccess.GetDesignatedTitleFieldTextTypeNum(agendaItem.AgendaItemTypeID);

				foreach (AgendaText field in fieldList)
				{
					//If the designatedTitleFieldTextNum is 0, the type of AgendaItem has no designated title
					//This must be represented as the type "0" in the DB.
					//This is the case with all general items/sections.
					if (designatedTitleFieldTextNum > 0 && field.TextTypeID == designatedTitleFieldTextNum)
					{
						titleText = field.Text;
					}

					//Add any fields as "tags" in the Word document
					ReplaceFieldTag(table, field.Description, field.Text);
				}
			}

			// Motion tables pass false, so the item's bookmark name appears only once, in the item
			// table.
			_openXML.ReplaceTagInNode(table, "<c>", titleText, (addBookmarkForTitle ? GetBookmarkId(false, agendaItem.ID) : string.Empty));
		}

		/// <summary>
		/// Writes &lt;#Name&gt; and resolves the #Name_text conditional block, passing true when
		/// the value is null or empty.
		/// </summary>
		private void ReplaceFieldTag(Table table, string tagName, string tagValue)
		{
			_openXML.ReplaceTagInNode(table, $"<#{tagName}>", tagValue);
			_openXML.Replace_TextTags(table, $"#{tagName}_text", StringUtils.IsNullOrEmpty(tagValue));
		}

		#endregion

		#region Motion and Vote Display Functions

		private void AddMinutesMotionsVotes(AgendaItem agendaItem)
		{
			// Merges this item's minutes, actions, motions and each motion's first vote into one
			// SortedList keyed by Sequence, then emits tables in key order. Insertion order
			// settles ties: minutes, then actions, then each motion followed by its vote. A vote
			// with its motion's sequence 5 therefore lands at 6, right after the motion.
			SortedList lstMinutesMotionsVotes = new SortedList();

			//Add all the minutes in time sequence.
			if (_compileType == CompileType.Minutes)
			{
				foreach (Minute minute in _minutes.Where(m => m.AgendaItemID == agendaItem.ID && m.Type == (long)MinuteType.Overall).OrderBy(m => m.Sequence))
				{
					lstMinutesMotionsVotes.Add(GetNextSequence(lstMinutesMotionsVotes, minute.Sequence), minute);
				}
			}

			//Add all the actions in time sequence.
			foreach (Minute action in _minutes.Where(m => m.AgendaItemID == agendaItem.ID && m.Type == (long)MinuteType.Action).OrderBy(m => m.Sequence))
			{
				lstMinutesMotionsVotes.Add(
					GetNextSequence(lstMinutesMotionsVotes, action.Sequence), action);
			}

			//Add all the motions in time sequence and their first vote.
			foreach (MinutesMotion motion in _motions.Where(m => m.AgendaItemID == agendaItem.ID).OrderBy(m => m.Sequence))
			{
				lstMinutesMotionsVotes.Add(
					GetNextSequence(lstMinutesMotionsVotes, motion.Sequence), motion);

				//Get the first Vote.
				IEnumerable<MinutesMotionVote> vote = _motionVotes.Where(m => m.MotionID == motion.ID).OrderBy(m => m.Sequence);

				if (vote.Count() > 0)
				{
					lstMinutesMotionsVotes.Add(GetNextSequence(lstMinutesMotionsVotes, vote.First().Sequence), vote.First());
				}
			}


			//Now that all the motions and their votes have been added and sorted, enumerate them to
			//create Motion and Vote tables 
			foreach (DictionaryEntry objItem in lstMinutesMotionsVotes)
			{
				// Action minutes use the Action template and all other minutes use the Minute
				// template.
				if (objItem.Value is Minute)
				{
					//Add the correct formatted table.
					if ((objItem.Value as Minute).Type == (long)MinuteType.Action)
					{
						AddActionTable(objItem.Value as Minute, _lineSpacingBeforeActions);
					}
					else
					{
						AddMinuteTable(objItem.Value as Minute, _lineSpacingBeforeMinutes);
					}
				}
				else if (objItem.Value is MinutesMotion)
				{
					AddMotionTable(agendaItem, objItem.Value as MinutesMotion, _lineSpacingBeforeMotions);
				}
				else if (objItem.Value is MinutesMotionVote)
				{
					AddVoteTable(objItem.Value as MinutesMotionVote, _lineSpacingBeforeVotes);
				}
			}
		}

		private void AddActionTable(Minute action, int lineSpacingBefore = 1)
		{
			Table bodyAppendTable = _openXML.InsertTable(_templateTables.Action, lineSpacingBefore);

			// <timestamp> is blank when EventTime is the empty-time sentinel; otherwise it uses
			// the settings time format.
			ReplaceTimestampTag(bodyAppendTable, action.EventTime);

			_openXML.ReplaceTagInNode(bodyAppendTable, "<action>", action.Text);

			_openXML.CleanTable(bodyAppendTable);
		}

		private void AddMinuteTable(Minute minute, int lineSpacingBefore = 1)
		{
			Table bodyAppendTable = _openXML.InsertTable(_templateTables.Minute, lineSpacingBefore);

			ReplaceTimestampTag(bodyAppendTable, minute.EventTime);

			_openXML.ReplaceTagInNode(bodyAppendTable, "<minutes>", minute.Text);

			_openXML.CleanTable(bodyAppendTable);
		}

		#endregion

		#region Tag Value Handling

		/// <summary>
		/// Works on the whole document, including text inside the inserted tables. Date and time
		/// tags accept a format attribute and default to the settings formats.
		/// </summary>
		private void ReplaceMeetingTags(Meeting meeting, Meeting nextMeeting)
		{
			//Replace the Meeting properties
			_openXML.ReplaceAllTagValues("<meeting_name>", meeting.Name, true);
			_openXML.ReplaceAllTagValues("<meeting_type>", meeting.MeetingTypeName, true);
			_openXML.ReplaceAllTagValues("<meeting_location>", meeting.Location, true);

			ReplaceAllMeetingDateTimeTags(meeting.Time, "meeting_date", _dateFormat);
			ReplaceAllMeetingDateTimeTags(meeting.Time, "meeting_time", _timeFormat);


			//Replace the Next Meeting properties
			if (nextMeeting != null)
			{
				_openXML.Replace_TextTags("next_meeting", false);

				_openXML.ReplaceAllTagValues("<next_meeting_name>", nextMeeting.Name, true);
				_openXML.ReplaceAllTagValues("<next_meeting_type>", nextMeeting.MeetingTypeName, true);
				_openXML.ReplaceAllTagValues("<next_meeting_location>", nextMeeting.Location, true);

				ReplaceAllMeetingDateTimeTags(nextMeeting.Time, "next_meeting_date", _dateFormat);
				ReplaceAllMeetingDateTimeTags(nextMeeting.Time, "next_meeting_time", _timeFormat);
			}
			else
			{
				DiagnosticsLogger.WriteWarning(string.Format(WARN_NO_MEETINGTYPE_FOUND, meeting.NextMeetingTypeID));

				_openXML.Replace_TextTags("next_meeting", true);
			}
		}

		/// <summary>
		/// Remove non-exisitng fields from the document, Remove parents of those tags if they are <#"....">
		/// </summary>
		private void ReplaceEmptyFieldTags()
		{
			// Runs after every item table is filled, so any field tag still present is one that no
			// item supplied. Every known name, from form fields and agenda text types, is blanked
			// and its _text block hidden.
			var tags = new List<string>();
			tags.AddRange(GetUnityFormFieldNames());
			tags.AddRange(GetAgendaFieldTypeNames());
			
			foreach (var tag in tags)
			{
				_openXML.ReplaceAllTagValues($"<#{tag}>", string.Empty, true);
				_openXML.Replace_TextTags($"#{tag}_text", true);
			}
		}

		private IEnumerable<string> GetUnityFormFieldNames()
		{
			return AgendaUnityFormsModule.GetDistinctListOfFormFields().Select(f => f.ID);
		}

		private IEnumerable<string> GetAgendaFieldTypeNames()
		{
			return AgendaTextTypeList.GetFieldTypes(_session).Select(f => f.Text);
		}

		private void ReplaceTimestampTag(Table table, DateTime time)
		{
			// The empty-time sentinel gives an empty timestamp instead of a formatted placeholder
			// date.
			string value = (!BelviZaEmptyTime.IsBelviZaNull(time)) ? time.ToString(_timeFormat) : string.Empty;

			_openXML.ReplaceTagInNode(table, "<timestamp>", value);
		}

		/// <summary>
		/// The pattern matches the bare tag and the tag with attributes. The search restarts after
		/// every replacement, because replacing changes the document. A match for which no tag text
		/// is found is not replaced and ends the search.
		/// </summary>
		private void ReplaceAllMeetingDateTimeTags(DateTime dateTime, string tagName, string defaultValue)
		{
			// Both <meeting_date> and <meeting_date format="dddd"> match. The leading < keeps
			// <meeting_date from matching inside <next_meeting_date>, so the order of the calls
			// doesn't matter.
			string regexMeetingDateTime = string.Format(@"<{0}(>|\s+.*?>)", tagName);
			OpenXmlElement element = _openXML.FindText(regexMeetingDateTime, false, true);

			while (element != null)
			{
				// GetXMLTag returns the full tag text including attributes. That text is both the
				// replacement target and the source of the format attribute.
				string tag = _openXML.GetXMLTag(element, tagName);

				if (StringUtils.IsNotNullOrEmpty(tag))
				{
					_openXML.ReplaceTag(element, tag, GetDateTimeFormat(dateTime, tag, defaultValue));
				}
				else
				{
					break;
				}

				element = _openXML.FindText(regexMeetingDateTime, false, true);
			}
		}

		/// <summary>
		/// Uses the format attribute if present, otherwise the settings default. An invalid custom
		/// format logs the FormatException and falls back to the culture's default
		/// DateTime.ToString output.
		/// </summary>
		private string GetDateTimeFormat(DateTime dateTime, string tag, string defaultValue)
		{
			string returnValue;
			string tempString = GetXmlAttribute(tag, "format", defaultValue);

			try
			{
				returnValue = dateTime.ToString(tempString);
			}
			catch (FormatException ex)
			{
				ErrorViewerWriter.Write(ex);
				returnValue = dateTime.ToString();
			}

			return returnValue;
		}

		/// <summary>
		/// Returns the member's position in _members, used as a sort key so name lists follow
		/// member order. An ID of 0 or less returns 0, and an ID not in the list returns the list's
		/// count, so it sorts after everyone.
		/// </summary>
		private int GetMemberIndex(long memberID)
		{
			int index = 0;

			if (memberID > 0)
			{
				foreach (Member member in _members)
				{
					if (member.ID == memberID)
					{
						break;
					}

					index++;
				}
			}

			return index;
		}

		/// <summary>
		/// Without a format attribute the full name is used. A format such as "[title] [lastname]"
		/// fills each listed placeholder, and any other bracketed text stays as typed. An ID of 0
		/// or less yields an empty string.
		/// </summary>
		private string GetFormattedMemberName(long memberID, string tag)
		{
			string returnValue = string.Empty;

			if (memberID > 0)
			{
				Member member = GetMemberByID(memberID);

				string memberFormat = GetXmlAttribute(tag, "format");

				if (StringUtils.IsNotNullOrEmpty(memberFormat))
				{
					returnValue = memberFormat.Replace("[title]", member.Title)
					.Replace("[firstname]", member.FirstName)
					.Replace("[lastname]", member.LastName)
					.Replace("[fullname]", GetMemberFullName(member))
					.Replace("[role]", GetMemberRole(member));
				}
				else
				{
					returnValue = GetMemberFullName(member);
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Adds the [status] placeholder for roll call output, applied to the text after the other
		/// placeholders are filled; an empty name stays empty.
		/// </summary>
		private string GetFormattedMemberName(long memberID, string tag, long attendanceTypeID)
		{
			string returnValue = GetFormattedMemberName(memberID, tag);

			returnValue = returnValue.Replace("[status]", GetAttendanceTypeName(attendanceTypeID));

			return returnValue;
		}

		/// <summary>
		/// Uses First, so an ID that isn't in _members throws InvalidOperationException.
		/// </summary>
		private Member GetMemberByID(long memberID)
		{
			return (from m in _members where m.ID == memberID select m).First();
		}

		/// <summary>
		/// Middle and last names are added with a leading space only when present: first, middle
		/// and last give "First Middle Last", and a first name alone is returned as is.
		/// </summary>
		private static string GetMemberFullName(Member member)
		{
			return member.FirstName +
				(StringUtils.IsNotNullOrEmpty(member.MiddleName) ? " " + member.MiddleName : string.Empty) +
				(StringUtils.IsNotNullOrEmpty(member.LastName) ? " " + member.LastName : string.Empty);
		}

		/// <summary>
		/// An ID of 0 or less gives an empty string; otherwise the member is looked up through
		/// GetMemberByID.
		/// </summary>
		private string GetMemberFirstName(long memberID)
		{
			string returnValue = string.Empty;

			if (memberID > 0)
			{
				return GetMemberByID(memberID).FirstName;
			}

			return returnValue;
		}

		private string GetMemberLastName(long memberID)
		{
			string returnValue = string.Empty;

			if (memberID > 0)
			{
				return GetMemberByID(memberID).LastName;
			}

			return returnValue;
		}

		private string GetMemberTitle(long memberID)
		{
			string returnValue = string.Empty;

			if (memberID > 0)
			{
				returnValue = GetMemberByID(memberID).Title;
			}

			return returnValue;
		}

		/// <summary>
		/// Finds the role by the member's RoleNumber; an unmatched number or an empty role list
		/// gives an empty string.
		/// </summary>
		private string GetMemberRole(Member member)
		{
			string returnValue = string.Empty;

			if (_roles != null && _roles.Count() > 0)
			{
				returnValue = (from r in _roles
							   where r.ID == member.RoleNumber
							   select r).FirstOrDefault()?.Name ?? string.Empty;
			}

			return returnValue;
		}

		/// <summary>
		/// The motion table also gets vote counts from the first matching stored vote (in list
		/// order) and the item's field tags, so a template can restate the item inside a motion.
		/// </summary>
		private void AddMotionTable(AgendaItem agendaItem, MinutesMotion motion, int lineSpacingBefore = 1)
		{
			Table bodyAppendTable = _openXML.InsertTable(_templateTables.Motion, lineSpacingBefore);

			ReplaceTimestampTag(bodyAppendTable, motion.EventTime);

			ReplaceMotionTags(motion, bodyAppendTable);

			MinutesMotionVote theVote = _motionVotes.Find(m => m.MotionID == motion.ID);

			if (theVote != null)
			{
				ReplaceVoteTags(theVote.MotionID, motion, bodyAppendTable);
			}

			ReplaceItemTitleAndFieldTags(agendaItem, bodyAppendTable, false);

			_openXML.CleanTable(bodyAppendTable);
		}

		private void AddVoteTable(MinutesMotionVote motionVote, int lineSpacingBefore = 1)
		{
			// The vote template follows the motion's VoteType: Voice, Consent, or the roll call
			// template for any other value. Vote tags are replaced before motion tags.
			var motion = _motions.First(m => m.ID == motionVote.MotionID);
			Table tableToInsert = null;

			switch ((VoteType)motion.VoteType)
			{
				case VoteType.Voice:
					tableToInsert = _openXML.InsertTable(_templateTables.Vote_Voice, lineSpacingBefore);
					break;
				case VoteType.Consent:
					tableToInsert = _openXML.InsertTable(_templateTables.Vote_Consent, lineSpacingBefore);
					break;
				default:
					tableToInsert = _openXML.InsertTable(_templateTables.Vote_RollCall, lineSpacingBefore);
					break;
			}

			ReplaceTimestampTag(tableToInsert, motionVote.EventTime);

			ReplaceVoteTags(motionVote.MotionID, motion, tableToInsert);

			ReplaceMotionTags(motion, tableToInsert);

			_openXML.CleanTable(tableToInsert);
		}

		/// <summary>
		/// Mover and seconder tags may carry different format attributes, so each distinct tag text
		/// is fetched and replaced in turn until none remain. A MovedBy or SecondBy of 0 gives an
		/// empty name, and SecondBy 0 also hides seconder_text.
		/// </summary>
		private void ReplaceMotionTags(MinutesMotion motion, Table table)
		{
			//Replace the Motion properties
			_openXML.ReplaceTagInNode(table, "<motiontext>", motion.Notes);
			_openXML.ReplaceTagInNode(table, "<motiontype>", motion.MotionTypeName);
			_openXML.ReplaceTagInNode(table, "<motionstatus>", GetMotionStatus(motion.ResultTypeID, motion.Results));

			//Get and replace all 'mover' tags, any amount can be present in a table, each tag searched for
			//is the actual tag, since we don't know it's format
			string tag = _openXML.GetXMLTag(table, "mover");

			while (!string.IsNullOrEmpty(tag))
			{
				_openXML.ReplaceTagInNode(table, tag, GetFormattedMemberName(motion.MovedBy, tag));

				tag = _openXML.GetXMLTag(table, "mover");
			}

			//Get and replace all 'seconder' tags, any amount can be present in a table, each tag searched for
			//is the actual tag, since we don't know it's format
			tag = _openXML.GetXMLTag(table, "seconder");

			while (!string.IsNullOrEmpty(tag))
			{
				_openXML.ReplaceTagInNode(table, tag, GetFormattedMemberName(motion.SecondBy, tag));

				tag = _openXML.GetXMLTag(table, "seconder");
			}

			_openXML.Replace_TextTags(table, "seconder_text", motion.SecondBy == 0);
		}

		private void ReplaceVoteTags(long motionID, MinutesMotion motion, Table table)
		{
			// Counts and names come from the stored individual votes for this motion.
			IEnumerable<MinutesVote> voteList = _votes.Where(v => v.MotionID == motionID);

			//Replace the MotionStatus
			_openXML.ReplaceTagInNode(table, "<motionstatus>", GetMotionStatus(motion.ResultTypeID, motion.Results));

			//Replace the counts
			_openXML.ReplaceTagInNode(table, "<forcount>", GetVoteCount(voteList, VoteChoice.For).ToString());
			_openXML.ReplaceTagInNode(table, "<againstcount>", GetVoteCount(voteList, VoteChoice.Against).ToString());
			_openXML.ReplaceTagInNode(table, "<abstaincount>", GetVoteCount(voteList, VoteChoice.Abstain).ToString());
			_openXML.ReplaceTagInNode(table, "<absentcount>", GetVoteCount(voteList, VoteChoice.Absent).ToString());
			_openXML.ReplaceTagInNode(table, "<recusedcount>", GetVoteCount(voteList, VoteChoice.Recused).ToString());
			_openXML.ReplaceTagInNode(table, "<offdaiscount>", GetVoteCount(voteList, VoteChoice.OffDais).ToString());

			//Replace the voter names
			ReplaceVoteNamesTag(table, voteList, VoteChoice.For);
			ReplaceVoteNamesTag(table, voteList, VoteChoice.Against);
			ReplaceVoteNamesTag(table, voteList, VoteChoice.Abstain);
			ReplaceVoteNamesTag(table, voteList, VoteChoice.Absent);
			ReplaceVoteNamesTag(table, voteList, VoteChoice.Recused);
			ReplaceVoteNamesTag(table, voteList, VoteChoice.OffDais);

			//Adjust for custom tags based on properties of the data itself

			//Replace with Not Applicable if the section is blank for the vote type
			_openXML.Replace_TextTags(table, "for_text", GetVoteCount(voteList, VoteChoice.For) == 0);
			_openXML.Replace_TextTags(table, "against_text", GetVoteCount(voteList, VoteChoice.Against) == 0);
			_openXML.Replace_TextTags(table, "abstain_text", GetVoteCount(voteList, VoteChoice.Abstain) == 0);
			_openXML.Replace_TextTags(table, "absent_text", GetVoteCount(voteList, VoteChoice.Absent) == 0);
			_openXML.Replace_TextTags(table, "recused_text", GetVoteCount(voteList, VoteChoice.Recused) == 0);
			_openXML.Replace_TextTags(table, "offdais_text", GetVoteCount(voteList, VoteChoice.OffDais) == 0);
			_openXML.Replace_TextTags(table, "noabsent_text", GetVoteCount(voteList, VoteChoice.Absent) != 0);

			//Gives an 'unanimousness' representation of the vote, as true or false
			bool voteIsFor = false;

			// Unanimous for keeps only unanimous_for, unanimous against keeps only
			// unanimous_against, a split with For or Against votes keeps only divided, and
			// anything else hides all three. Example: 4 For and 1 Absent is unanimous for, 3 For
			// and 1 Against is divided, and 3 Abstain hides all three.
			if (IsVoteUnanimous(voteList, out voteIsFor))
			{
				_openXML.Replace_TextTags(table, "unanimous_for", !voteIsFor);
				_openXML.Replace_TextTags(table, "unanimous_against", voteIsFor);
				_openXML.Replace_TextTags(table, "divided", true);
			}
			else if (IsVoteDivided(voteList))
			{
				_openXML.Replace_TextTags(table, "unanimous_for", true);
				_openXML.Replace_TextTags(table, "unanimous_against", true);
				_openXML.Replace_TextTags(table, "divided", false);
			}
			else
			{
				_openXML.Replace_TextTags(table, "unanimous_for", true);
				_openXML.Replace_TextTags(table, "unanimous_against", true);
				_openXML.Replace_TextTags(table, "divided", true);
			}
		}

		private void ReplaceVoteNamesTag(Table table, IEnumerable<MinutesVote> votes, VoteChoice voteChoice)
		{
			string tagDescription = string.Empty;
			switch (voteChoice)
			{
				case VoteChoice.For:
					tagDescription = "fornames";
					break;
				case VoteChoice.Against:
					tagDescription = "againstnames";
					break;
				case VoteChoice.Abstain:
					tagDescription = "abstainnames";
					break;
				case VoteChoice.Absent:
					tagDescription = "absentnames";
					break;
				case VoteChoice.Recused:
					tagDescription = "recusednames";
					break;
				case VoteChoice.OffDais:
					tagDescription = "offdaisnames";
					break;
			}

			string tag = string.Empty;

			// Repeats until no tag with this name remains, because each occurrence may use its own
			// format attribute.
			do
			{
				tag = _openXML.GetXMLTag(table, tagDescription);

				if (!string.IsNullOrEmpty(tag))
				{
					_openXML.ReplaceTagInNode(table, tag, GetVoteNames(votes, voteChoice, tag));
				}
			}
			while (!string.IsNullOrEmpty(tag));
		}

		/// <summary>
		/// Present voters exclude Recused and Absent but include Abstain and OffDais, so 3 For and
		/// 1 Abstain is not unanimous. A vote with no For or Against votes is never unanimous.
		/// </summary>
		private bool IsVoteUnanimous(IEnumerable<MinutesVote> voteList, out bool isFor)
		{
			bool returnValue = false;

			long votersPresentCount = voteList.Count(v => v.VoteChoice != (int)VoteChoice.Recused && v.VoteChoice != (int)VoteChoice.Absent);
			long votesFor = GetVoteCount(voteList, VoteChoice.For);
			long votesAgainst = GetVoteCount(voteList, VoteChoice.Against);

			if (votersPresentCount == votesFor && votesFor > 0)
			{
				returnValue = true;
				isFor = true;
			}
			else if (votersPresentCount == votesAgainst && votesAgainst > 0)
			{
				returnValue = true;
				isFor = false;
			}
			else
			{
				returnValue = false;
				isFor = false;
			}

			return returnValue;
		}

		/// <summary>
		/// Divided means not unanimous and at least one For or Against vote.
		/// </summary>
		private bool IsVoteDivided(IEnumerable<MinutesVote> voteList)
		{
			bool returnValue = false;
			bool unanimousFor;

			long votersForAndAgainst = voteList.Count(v => v.VoteChoice == (int)VoteChoice.For || v.VoteChoice == (int)VoteChoice.Against);

			if (!IsVoteUnanimous(voteList, out unanimousFor) && votersForAndAgainst > 0)
			{
				returnValue = true;
			}

			return returnValue;
		}

		/// <summary>
		/// A configured result type's description comes first. Otherwise the numeric result maps to
		/// a localized label, and any unrecognised value is shown as passed.
		/// </summary>
		private string GetMotionStatus(long motionResultID, long motionResult)
		{
			string returnValue = string.Empty;

			MotionResultType result = _motionResults.Find(m => m.ID == motionResultID);

			if (result != null)
			{
				returnValue = result.Description;
			}
			else
			{
				switch ((MotionResult)motionResult)
				{
					case MotionResult.Failed:
						returnValue = MOTION_RESULT_FAILED;
						break;
					case MotionResult.Pending:
						returnValue = MOTION_RESULT_PENDING;
						break;
					case MotionResult.Passed:
					default:
						returnValue = MOTION_RESULT_PASSED;
						break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Names are ordered by each sponsor's position in _members and joined with ", ". Example:
		/// with members listed A, B, C and sponsors C and A, the keys are 2 and 0, so the output is
		/// "A, C". With no sponsors, the localized no-sponsors text is returned.
		/// </summary>
		private string GetSponsorNames(long itemID, string tag)
		{
			string returnValue = NO_SPONSORS;
			SortedList lstSponsors = new SortedList();

			IEnumerable<Sponsor> sponsorsForItem = _sponsors.Where(s => s.ItemID == itemID);

			if (sponsorsForItem.Count() > 0)
			{
				foreach (Sponsor sponsor in sponsorsForItem)
				{
					lstSponsors.Add(GetNextSequence(lstSponsors, GetMemberIndex(sponsor.MemberID)), GetFormattedMemberName(sponsor.MemberID, tag));
				}

				returnValue = string.Join(", ", lstSponsors.GetValueList().Cast<string>());
			}

			return returnValue;
		}

		private int GetVoteCount(IEnumerable<MinutesVote> voteList, VoteChoice voteChoice)
		{
			return voteList.Count(v => v.VoteChoice == (int)voteChoice);
		}

		/// <summary>
		/// Same ordering and joining as sponsor names; when no vote has this choice, the localized
		/// no-votes text is returned.
		/// </summary>
		private string GetVoteNames(IEnumerable<MinutesVote> voteList, VoteChoice voteChoice, string tag)
		{
			string returnValue = NO_VOTES;
			SortedList lstVoterNames = new SortedList();

			IEnumerable<MinutesVote> votes = voteList.Where(v => v.VoteChoice == (int)voteChoice);

			if (votes.Count() > 0)
			{
				foreach (MinutesVote vote in votes)
				{
					lstVoterNames.Add(GetNextSequence(lstVoterNames, GetMemberIndex(vote.MemberID)), GetFormattedMemberName(vote.MemberID, tag));
				}

				returnValue = string.Join(", ", lstVoterNames.GetValueList().Cast<string>());
			}

			return returnValue;
		}

		private void FindRollCallOptionsTag()
		{
			// Only a tag with attributes matches. bool.TryParse sets its out value to false when
			// parsing fails, so singletable="yes" switches to split tables just as "false" does.
			string regexRollCallOption = string.Format(@"<{0}\s+.*?>", "roll_call_options");
			OpenXmlElement element = _openXML.FindText(regexRollCallOption, false, true);

			if (element != null)
			{
				string tag = _openXML.GetXMLTag(element, "roll_call_options");

				if (!string.IsNullOrEmpty(tag))
				{
					string singleTableAttribute = GetXmlAttribute(tag, "singletable");
					if (StringUtils.IsNotNullOrEmpty(singleTableAttribute))
					{
						bool.TryParse(singleTableAttribute, out _useSingleRollCallTable);
					}
				}
			}
		}

		/// <summary>
		/// With blankOutTag false, CurrentTable is cleared, the paragraph holding &lt;roll_call&gt;
		/// becomes CurrentParagraph, and the meeting-level roll call is inserted there with no
		/// spacing before it. With true, all remaining &lt;roll_call&gt; text is removed.
		/// </summary>
		private void ReplaceRollCallTag(bool blankOutTag = false)
		{
			if (!blankOutTag)
			{
				//Locate the <roll_call> tag
				OpenXmlElement element = _openXML.FindText("<roll_call>", true, false);
				if (element != null && element is Paragraph)
				{
					_openXML.CurrentTable = null;
					_openXML.CurrentParagraph = (Paragraph)element;
					if (_openXML.ReplaceTag(_openXML.CurrentParagraph, "<roll_call>", string.Empty))
					{
						AddRollCall(0);
					}
				}
			}
			else
			{
				_openXML.ReplaceAllTagValues("<roll_call>", string.Empty, false);
			}
		}

		/// <summary>
		/// An itemID of 0 asks for the meeting-level roll call. In split mode the four tables are
		/// inserted in a fixed order and share lineSpacingBefore by reference, so only the first
		/// table actually inserted gets spacing before it.
		/// </summary>
		private void AddRollCall(int lineSpacingBefore, long itemID = 0)
		{
			//Get the roll call off the member we replaced the first existing one with legacy roll call code.
			RollCallWithItems rollCall = GetRollCall(itemID);

			if (rollCall != null)
			{
				if (_useSingleRollCallTable)
				{
					// Without a roll call template, an empty captioned table is inserted in its
					// place.
					if (_templateTables.RollCall == null)
					{
						_openXML.InsertTable(_openXML.CreateEmptyTable("ROLL CALL"), lineSpacingBefore);
						return;
					}

					//Insert the table at the current bookmark position.
					Table tableToInsert = _openXML.InsertTable(_templateTables.RollCall, lineSpacingBefore);

					ReplaceAttendeesTags(tableToInsert, rollCall);
				}
				else
				{
					AddRollCallItemTable(rollCall,
						true, true,
						_templateTables.RollCallItemHeading_Present_Voting, ref lineSpacingBefore);
					AddRollCallItemTable(rollCall,
						false, true,
						_templateTables.RollCallItemHeading_Absent_Voting, ref lineSpacingBefore);
					AddRollCallItemTable(rollCall,
						true, false,
						_templateTables.RollCallItemHeading_Present_NonVoting, ref lineSpacingBefore);
					AddRollCallItemTable(rollCall,
						false, false,
						_templateTables.RollCallItemHeading_Absent_NonVoting, ref lineSpacingBefore);
				}
			}
		}

		/// <summary>
		/// Builds one meeting-level roll call (ItemID 0) from member statuses, ordered by "Last,
		/// First, Middle". SortedList keys must be unique, and Add throws on two members with
		/// identical names.
		/// </summary>
		private void AddLegacyRollCall()
		{
			//Create the roll call from the member table if we have no other roll call for the meeting
			RollCallWithItems rollCall = new RollCallWithItems();
			rollCall.RollCall = new RollCall();
			rollCall.RollCall.ItemID = 0;
			SortedList<string, Member> rollCallItems = new SortedList<string, Member>();
			foreach (Member member in _members)
			{
				rollCallItems.Add(String.Format("{0}, {1}, {2}", member.LastName, member.FirstName, member.MiddleName), member);
			}
			rollCall.RollCallItems = new RollCallItemList();
			foreach (KeyValuePair<string, Member> item in rollCallItems)
			{
				RollCallItem rcItem = new RollCallItem();
				rcItem.AttendanceTypeID = item.Value.Status;
				rcItem.MemberID = item.Value.ID;
				rcItem.RoleID = item.Value.RoleNumber;
				rollCall.RollCallItems.Add(rcItem);
			}

			// Initialize the roll call if it hasn't yet been initialized
			if (_rollCalls == null)
			{
				_rollCalls = new RollCallWithItemsList();
			}

			_rollCalls.Add(rollCall);
		}

		private RollCallWithItems GetRollCall(long itemID)
		{
			RollCallWithItems returnRollCall = null;

			// Item-level lookups happen only when more than one roll call exists. With a single
			// roll call, an itemID above 0 returns null, so that roll call prints once, at meeting
			// level. An item with no matching roll call also gets null and prints none.
			if (_rollCalls != null && _rollCalls.Count > 0)
			{
				//What about items that are not sections, and the user expects to see a different roll call?
				//We need to search the itemID and if we do not find it try the parent.
				if (itemID > 0 && _rollCalls.Count > 1)
				{
					RollCallWithItems sectionRollCall = _rollCalls.Find(
						delegate(RollCallWithItems r) { return r.RollCall.ItemID == itemID; });

					if (sectionRollCall != null)
					{
						returnRollCall = sectionRollCall;
					}
				}
				else if (itemID == 0)
				{
					returnRollCall = _rollCalls[0];
				}
			}

			return returnRollCall;
		}

		/// <summary>
		/// Maps a configured attendance type to its base status; an ID that isn't configured is
		/// cast straight to AttendanceStatus.
		/// </summary>
		private AttendanceStatus GetAttendanceStatusType(long attendanceTypeID)
		{
			AttendanceStatus returnValue = AttendanceStatus.Present;

			AttendanceStatusType type = _attendanceStatusType.Find(a => a.ID == attendanceTypeID);

			if (type != null)
			{
				returnValue = (AttendanceStatus)type.AttendanceStatus;
			}

			else
			{
				returnValue = (AttendanceStatus)(int)attendanceTypeID;
			}

			return returnValue;
		}

		private string GetAttendanceTypeName(long attendanceTypeID)
		{
			string returnValue = string.Empty;

			// A configured description comes first; otherwise the ID is read as a base status and
			// given a localized label, with Other for unknown values.
			AttendanceStatusType type = _attendanceStatusType.Find(a => a.ID == attendanceTypeID);

			if (type != null)
			{
				returnValue = type.Description;
			}
			else
			{
				switch ((AttendanceStatus)(int)attendanceTypeID)
				{
					case AttendanceStatus.Present:
						returnValue = ROLLCALL_PRESENT;
						break;
					case AttendanceStatus.Absent:
						returnValue = ROLLCALL_ABSENT;
						break;
					case AttendanceStatus.Excused:
						returnValue = ROLLCALL_EXCUSED;
						break;
					case AttendanceStatus.Remote:
						returnValue = ROLLCALL_REMOTE;
						break;
					default:
						returnValue = ROLLCALL_OTHER;
						break;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Matches name="value" after quote normalization and returns the first match's value; a
		/// missing attribute or a single-quoted value yields defaultValue. The name is matched as
		/// plain text anywhere in the tag. Example: format="MMMM d" gives MMMM d.
		/// </summary>
		private string GetXmlAttribute(string tag, string attribute, string defaultValue = "")
		{
			string returnValue = defaultValue;

			if (StringUtils.IsNotNullOrEmpty(tag) && StringUtils.IsNotNullOrEmpty(attribute))
			{
				//We may need to normalize some quote types for our tag string to parse correctly.
				tag = NormalizeQuotesForRegex(tag);

				Match m = Regex.Match(tag, string.Format(@"{0}=""(.*?)""", attribute));
				if (m.Success)
				{
					returnValue = m.Groups[1].Value;
				}
			}

			return returnValue;
		}

		/// <summary>
		/// A role ID of 0 or less fails both Voting and NonVoting, so members without a role appear
		/// only under AnyRights.
		/// </summary>
		private bool MatchesVotingCheck(long roleID, VotingPrivileges check)
		{
			bool votingCheck = false;

			switch (check)
			{
				case VotingPrivileges.Voting:
					if (roleID > 0)
					{
						votingCheck = _roles.FirstOrDefault(r => r.ID == roleID).HasVotingRights;
					}
					break;
				case VotingPrivileges.NonVoting:
					if (roleID > 0)
					{
						votingCheck = !(_roles.FirstOrDefault(r => r.ID == roleID).HasVotingRights);
					}
					break;
				case VotingPrivileges.AnyRights:
					votingCheck = true;
					break;
			}

			return votingCheck;
		}

		/// <summary>
		/// Each attendees tag is handled separately with its own status, voting, delimiter and
		/// format attributes. A filter that matches nobody replaces the tag with empty text.
		/// </summary>
		private void ReplaceAttendeesTags(Table table, RollCallWithItems rollCall)
		{
			IEnumerable<RollCallItem> attendees = null;
			string tag = _openXML.GetXMLTag(table, "attendees");

			while (StringUtils.IsNotNullOrEmpty(tag))
			{
				bool getAllAttendees = false;
				AttendanceStatus attendanceStatus = GetAttendanceStatusAttribute(tag, out getAllAttendees);
				VotingPrivileges voting = GetVotingAttribute(tag);
				StringBuilder strAttendees = new StringBuilder();
				string delimiter = GetXmlAttribute(tag, "delimiter", ", ");
				attendees = rollCall.RollCallItems.Where(r => (getAllAttendees || GetAttendanceStatusType(r.AttendanceTypeID) == attendanceStatus) &&
															  MatchesVotingCheck(r.RoleID, voting));

				if (attendees != null && attendees.Count() > 0)
				{
					foreach (RollCallItem item in attendees)
					{
						if (strAttendees.Length > 0)
						{
							strAttendees.Append(delimiter);
						}

						strAttendees.Append(GetFormattedMemberName(item.MemberID, tag, item.AttendanceTypeID));
					}

					_openXML.ReplaceTagInNode(table, tag, strAttendees.ToString());
				}
				else
				{
					_openXML.ReplaceTagInNode(table, tag, string.Empty);
				}

				tag = _openXML.GetXMLTag(table, "attendees");
			}

			// The absent_text block is hidden when nobody's status maps to Absent.
			attendees = rollCall.RollCallItems.Where(r => GetAttendanceStatusType(r.AttendanceTypeID) == AttendanceStatus.Absent);

			if (attendees == null || attendees.Count() == 0)
			{
				_openXML.Replace_TextTags(table, "absent_text", true);
			}
			else
			{
				_openXML.Replace_TextTags(table, "absent_text", false);
			}
		}

		/// <summary>
		/// The first of present, absent, excused and remote that parses as a boolean picks the
		/// status. Its value isn't checked, so present="false" still selects Present. If none
		/// parses, getAllAttendees is set.
		/// </summary>
		private AttendanceStatus GetAttendanceStatusAttribute(string tag, out bool getAllAttendees)
		{
			AttendanceStatus returnStatus = AttendanceStatus.Present;
			getAllAttendees = false; //According to the spec, the default will be only to get the present attendees.
			bool attendanceStatusValue = false;

			//Format: <attendees foo="value" bar="value"//>
			//Format: < roll_call_item.attendees foo="value" bar="value" />
			if (Boolean.TryParse(GetXmlAttribute(tag, "present"), out attendanceStatusValue))
			{
				returnStatus = AttendanceStatus.Present;
			}
			else if (Boolean.TryParse(GetXmlAttribute(tag, "absent"), out attendanceStatusValue))
			{
				returnStatus = AttendanceStatus.Absent;
			}
			else if (Boolean.TryParse(GetXmlAttribute(tag, "excused"), out attendanceStatusValue))
			{
				returnStatus = AttendanceStatus.Excused;
			}
			else if (Boolean.TryParse(GetXmlAttribute(tag, "remote"), out attendanceStatusValue))
			{
				returnStatus = AttendanceStatus.Remote;
			}
			else
			{
				//If nothing or a bad value, return all attendees.
				getAllAttendees = true;
			}

			return returnStatus;
		}

		/// <summary>
		/// voting="true" or "false" in any letter case selects voting or non-voting; any other
		/// value means any rights.
		/// </summary>
		private VotingPrivileges GetVotingAttribute(string tag)
		{
			VotingPrivileges returnStatus = VotingPrivileges.AnyRights;

			//Format: <attendees foo="value" bar="value"//>
			//Format: < roll_call_item.attendees foo="value" bar="value" />
			string voting = GetXmlAttribute(tag, "voting");

			if (StringUtils.IsNotNullOrEmpty(voting))
			{
				if (String.Compare(voting, bool.TrueString, true) == 0)
				{
					returnStatus = VotingPrivileges.Voting;
				}
				else if (String.Compare(voting, bool.FalseString, true) == 0)
				{
					returnStatus = VotingPrivileges.NonVoting;
				}
			}

			return returnStatus;
		}

		/// <summary>
		/// Only statuses that map to Present or Absent match, so Excused or Remote members appear
		/// in none of the four split tables. The header goes in once, before the first member.
		/// </summary>
		private void AddRollCallItemTable(RollCallWithItems rollCall, bool present, bool voting, Table headerTable, ref int spacingBeforeTable)
		{
			IEnumerable<RollCallItem> rcItems = (from RollCallItem item in rollCall.RollCallItems
												 where GetAttendanceStatusType(item.AttendanceTypeID) == (present ? AttendanceStatus.Present : AttendanceStatus.Absent) &&
													   MatchesVotingCheck(item.RoleID, voting ? VotingPrivileges.Voting : VotingPrivileges.NonVoting)
												 select item);

			if (rcItems != null && rcItems.Count() > 0)
			{
				// Without a per-member template, an empty captioned table is inserted instead and
				// no members are listed.
				if (_templateTables.RollCallItem == null)
				{
					//Creates a table of default formatting at the location of the tag
					_openXML.InsertTable(_openXML.CreateEmptyTable("ROLL CALL ITEM"), spacingBeforeTable);
					return;
				}

				if (headerTable != null)
				{
					_openXML.InsertTable(headerTable, spacingBeforeTable);
					spacingBeforeTable = 0;
				}

				if (_templateTables.RollCallItem != null)
				{
					Table tableTemplate = _templateTables.RollCallItem;

					foreach (RollCallItem rcItem in rcItems)
					{
						//Insert the table at the current bookmark position.
						Table tableToInsert = _openXML.InsertTable(tableTemplate, spacingBeforeTable);

						ReplaceAttendeeTags(tableToInsert, rcItem);

						_openXML.CleanTable(tableToInsert);

						spacingBeforeTable = 0;

						// The first member uses RollCallItem, and later members use
						// RollCallAdditionalItem when the template defines it. Spacing drops to 0
						// after the first insert.
						tableTemplate = (object)_templateTables.RollCallAdditionalItem == null
							? _templateTables.RollCallItem
							: _templateTables.RollCallAdditionalItem;
					}
				}
			}
		}

		/// <summary>
		/// Each attendee tag variant is formatted for this one member, including [status].
		/// </summary>
		private void ReplaceAttendeeTags(Table table, RollCallItem rollCallItem)
		{
			string tag = _openXML.GetXMLTag(table, "attendee");

			while (StringUtils.IsNotNullOrEmpty(tag))
			{
				_openXML.ReplaceTagInNode(table, tag, GetFormattedMemberName(rollCallItem.MemberID, tag, rollCallItem.AttendanceTypeID));

				tag = _openXML.GetXMLTag(table, "attendee");
			}
		}
		#endregion

		#region Bookmark/Sequence Helper Methods

		private static bool BookmarkIsValid(BookmarkStart currentBookmarkStartTag)
		{
			return currentBookmarkStartTag.Name.HasValue && (currentBookmarkStartTag.Name.Value.StartsWith("S") || currentBookmarkStartTag.Name.Value.StartsWith("I"));
		}

		private static bool BookmarkIsForSection(BookmarkStart currentBookmarkStartTag)
		{
			return currentBookmarkStartTag.Name.Value.StartsWith("S");
		}

		/// <summary>
		/// S42 gives 42; a lone S or a non-numeric tail such as Sx gives 0, which callers treat as
		/// no ID.
		/// </summary>
		private static long ExtractBookmarkSectionOrItemId(BookmarkStart currentBookmarkStartTag)
		{
			long returnValue = 0;
			long sectionOrItemID = 0;
			if (BookmarkIsValid(currentBookmarkStartTag) && currentBookmarkStartTag.Name.Value.Length > 1 && long.TryParse(currentBookmarkStartTag.Name.Value.Substring(1), out sectionOrItemID))
			{
				returnValue = sectionOrItemID;
			}

			return returnValue;
		}

		private string GetBookmarkId(bool isSection, long sectionOrItemId)
		{
			string returnValue = string.Empty;

			if (isSection)
			{
				returnValue = "S" + sectionOrItemId.ToString();
			}
			else
			{
				returnValue = "I" + sectionOrItemId.ToString();
			}

			return returnValue;
		}

		/// <summary>
		/// Returns the first free key at or above sequence, so entries with equal sequence keep
		/// insertion order: with 3 and 4 taken, 3 yields 5.
		/// </summary>
		private static long GetNextSequence(SortedList list, long sequence)
		{
			long k = sequence;

			while (list.ContainsKey(k))
			{
				k++;
			}

			return k;
		}

		/// <summary>
		/// Before any item is added, child spacing for level is used; after that, sibling spacing
		/// for level + 1. Example: (1,false) reads children[1] and (1,true) reads siblings[2]; a
		/// missing level gives 1.
		/// </summary>
		private int GetLineSpacing(int level, bool itemAdded)
		{
			int returnValue = 1;
			SortedList orderLevel;

			if (!itemAdded)
			{
				orderLevel = _lineSpacingBeforeChildren;
			}
			else
			{
				orderLevel = _lineSpacingBeforeSiblings;
				level++;
			}

			if (orderLevel.ContainsKey(level))
			{
				returnValue = (int)orderLevel[level];
			}

			return returnValue;
		}

		#endregion

		#region Static/Misc Helpers

		/// <summary>
		/// For example, 42 and true give javascript:loadAgendaItem(42,true);
		/// </summary>
		private static string GetPublishedDocumentHyperlinkURL(long sectionOrItemId, bool isSection)
		{
			return $"javascript:loadAgendaItem({sectionOrItemId},{(isSection ? "true" : "false")});";
		}



		/// <summary>
		/// This is a hack, but I believe the Regex is failing on some quote types which
		/// actually appear to differ, but aren't being shown in the source code.
		/// 
		/// Modify this function if the Regex.Match code is failing.
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		private static string NormalizeQuotesForRegex(string tag)
		{
			// Turns curly double quotes and a few other characters into a straight double quote,
			// so the attribute pattern in GetXmlAttribute can match.
			return tag.Replace('”', '"').Replace('“', '"').Replace('\x93', '"').Replace('\x94', '"').Replace(
				'\x0b', '"');
		}
		#endregion
	}
}
