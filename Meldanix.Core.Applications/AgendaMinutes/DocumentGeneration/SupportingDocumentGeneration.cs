/*
 * Builds a supporting document for one agenda item from a Word template, taken from a stored
 * document or a file path, by filling its text tags and content controls with meeting,
 * next-meeting and item values. CompileDocument opens the template in an OpenXML wrapper held in
 * _openXML, which every replace helper uses, so the helpers only work during a compile. Meeting
 * tags are filled or blanked first, then item field tags, title, number and content controls, and
 * last any field tags still unfilled are cleared. TemplateTables separately collects captioned
 * template tables and picks one per section or item level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using static Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration.TemplateTables;
using DataAccess = Meldanix.Core.Applications.AgendaMinutes.Data.DataAccess;
using AgendaText = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaText;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration {
  public class SupportingDocumentGeneration {
    private readonly Session _session;
    private DataAccess _dataAccess;
    private OpenXML _openXML;
    private TextInfo _titleCaseAgent;
    /// <summary>
    /// These are the standard .NET short date and short time patterns, and the constructor can
    /// replace both.
    /// </summary>
    private string _dateFormat = "d";
    private string _timeFormat = "t";

    public SupportingDocumentGeneration(Session session) {
      _session = session;
      _dataAccess = new DataAccess(_session);
      _titleCaseAgent = Thread.CurrentThread.CurrentCulture.TextInfo;

      // Only the first settings entry is read; with null or empty settings the "d" and "t"
      // defaults stay in effect.
      var settingsList = Settings.GetSettings(_session);
      if(settingsList != null && settingsList.Count > 0) {
        _dateFormat = settingsList[0].DateFormat;
        _timeFormat = settingsList[0].TimeFormat;
      }
    }

    private AgendaUnityFormsModule _agendaUnityFormsModule;

    /// <summary>
    /// Created on first access, so the forms module is only built when a form-backed agenda item is
    /// processed.
    /// </summary>
    private AgendaUnityFormsModule AgendaUnityFormsModule {
      get {
        return _agendaUnityFormsModule ?? (_agendaUnityFormsModule = new AgendaUnityFormsModule(_session));
      }
    }

    /// <summary>
    /// Loads the item together with its meeting id and delegates to the item overload.
    /// </summary>
    public MemoryStream GenerateDocument(long agendaItemId, SupportingDocumentType template,
      out FileTypes fileType) {
      AgendaItem agendaItem = _dataAccess.GetAgendaItemWithMeetingID(agendaItemId);
      return GenerateDocument(agendaItem, template, out fileType);
    }

    /// <summary>
    /// fileType is set to the same value for every template. A non-null result is rewound so the
    /// caller reads from the start.
    /// </summary>
    public MemoryStream GenerateDocument(AgendaItem item, SupportingDocumentType template,
      out FileTypes fileType) {
      fileType = FileTypes.applications_agendaminutes;
      MemoryStream ret = CompileDocument(item, template);
      if(ret != null) {
        ret.Seek(0, SeekOrigin.Begin);
      }
      return ret;
    }

    /// <summary>
    /// A DocumentId greater than 0 takes priority over the StyleSheet file path. A template with
    /// neither throws ArgumentException before anything is opened.
    /// </summary>
    private MemoryStream CompileDocument(AgendaItem item, SupportingDocumentType template) {
      MemoryStream output = new MemoryStream();

      if(template.DocumentId > 0) {
        output = StreamUtility.GetStreamFromLatestRevision<MemoryStream>(_session, template.DocumentId);
      } else if(template.StyleSheet.IsNotNullOrEmpty()) {
        output = StreamUtility.GetStreamFromFile<MemoryStream>(template.StyleSheet);
      } else {
        throw new ArgumentException("SupportingDocumentType has an invalid template");
      }

      // The wrapper is stored in _openXML because every replace helper below works on that field,
      // and it is only valid inside this using block.
      using(OpenXML fooOpenXML = _openXML = new OpenXML()) {
        _openXML.OpenDocument(output);

        Meeting meeting = null;
        Meeting nextMeeting = null;
        // An item with MeetingID 0 or less has no meeting, so meeting tags are blanked and meeting
        // and nextMeeting stay null for the item and content-control steps.
        if(item.MeetingID > 0) {
          meeting = _dataAccess.GetMeeting(item.MeetingID);
          nextMeeting = _dataAccess.GetNextMeeting(meeting);
          ReplaceMeetingTags(meeting, nextMeeting);
        } else {
          RemoveMeetingTags();
        }

        ReplaceItemTag(item, meeting, nextMeeting);

        // Runs after item tags are filled, so it only clears the field tags the item left
        // unfilled, for every field type the session knows.
        ReplaceEmptyFieldTags();

        _openXML.CloseDocument();
      }

      // The stream handed to OpenDocument is the one returned; GenerateDocument resets its
      // position.
      return output;
    }

    /// <summary>
    /// title starts as the item's title and may be replaced by a form field handler or a designated
    /// text field before &lt;c&gt; and the content controls use it. agendaTextList maps field names
    /// to values for content controls; Dictionary.Add throws ArgumentException if two fields share
    /// an ID or description.
    /// </summary>
    private void ReplaceItemTag(AgendaItem agendaItem, Meeting meeting, Meeting nextMeeting) {
      string title = agendaItem.Title;
      var agendaTextList = new Dictionary<string, string>();
      if(agendaItem.IsBackedByUnityForm) {
        FormInstance agendaFormInstance = AgendaUnityFormsModule.GetFormInstanceForAgendaItem(agendaItem);
        foreach(FormField agendaFormField in agendaFormInstance.Form.Fields) {
          string text = null;

          // Fields with FieldSource 6 get their value from AgendaTagUtility, which receives title
          // by ref and may change it. All other fields take the stored form value.
          if(((DataFormField)agendaFormField).FieldSource == 6) {
            text =
              AgendaTagUtility.GetAgendaItemFormFieldTagValue(_session, agendaItem, meeting, ref title, agendaFormInstance, agendaFormField);
          } else {
            text = AgendaFormsUtility.GetFormFieldValue(agendaFormField, agendaFormInstance);
          }

          _openXML.ReplaceAllTagValues("<#" + agendaFormField.ID + ">", text);
          agendaTextList.Add(agendaFormField.ID, text);
        }
      } else {
        AgendaTextList tags = _dataAccess.GetAgendaTextList(agendaItem.ID);
        // A value of 0 or less means no designated title field, so every text is only a tag value
        // and the item's own title is kept.
        long designatedTextTypeNum = _dataAccess.GetDesignatedTitleFieldTextTypeNum(agendaItem.AgendaItemTypeID);
        foreach(AgendaText tag in tags) {
          if(designatedTextTypeNum > 0 && tag.TextTypeID == designatedTextTypeNum) {
            title = tag.Text;
            agendaItem.TitleOverride = title; // In case there is a need to subscript item title for c tag
          }

          _openXML.ReplaceAllTagValues("<#" + tag.Description + ">", tag.Text);
          agendaTextList.Add(tag.Description, tag.Text);
        }
      }

      // These run after the per-field tags, so <c> receives the title as changed by a field
      // handler or the designated title field.
      _openXML.ReplaceAllTagValues("<c>", title);
      _openXML.ReplaceAllTagValues("<itemtype>", agendaItem.AgendaItemTypeName);
      _openXML.ReplaceAllTagValues("<#>", agendaItem.Number);

      ReplaceContentControlValues(agendaItem, agendaTextList, meeting, nextMeeting, title);
    }

    /// <summary>
    /// Each date and time tag may carry its own format attribute and falls back to the settings
    /// format when it has none.
    /// </summary>
    private void ReplaceMeetingTags(Meeting meeting, Meeting nextMeeting) {
      _openXML.ReplaceAllTagValues("<meeting_name>", meeting.Name, true);
      _openXML.ReplaceAllTagValues("<meeting_type>", meeting.MeetingTypeName, true);
      _openXML.ReplaceAllTagValues("<meeting_location>", meeting.Location, true);
      ReplaceAllMeetingDateTimeTags(meeting.Time, "meeting_date", _dateFormat);
      ReplaceAllMeetingDateTimeTags(meeting.Time, "meeting_time", _timeFormat);
      if(nextMeeting != null) {
        // The same call is made with true when no next meeting exists, here and in
        // RemoveMeetingTags, so the flag separates the two cases.
        _openXML.Replace_TextTags("next_meeting", false);
        _openXML.ReplaceAllTagValues("<next_meeting_name>", nextMeeting.Name, true);
        _openXML.ReplaceAllTagValues("<next_meeting_type>", nextMeeting.MeetingTypeName, true);
        _openXML.ReplaceAllTagValues("<next_meeting_location>", nextMeeting.Location, true);
        ReplaceAllMeetingDateTimeTags(nextMeeting.Time, "next_meeting_date", _dateFormat);
        ReplaceAllMeetingDateTimeTags(nextMeeting.Time, "next_meeting_time", _timeFormat);
      } else {
        _openXML.Replace_TextTags("next_meeting", true);
      }
    }

    /// <summary>
    /// Used when the item has no meeting. Every meeting tag becomes empty, and next-meeting text
    /// tags get the same handling as when no next meeting exists.
    /// </summary>
    private void RemoveMeetingTags() {
      _openXML.ReplaceAllTagValues("<meeting_name>", string.Empty, true);
      _openXML.ReplaceAllTagValues("<meeting_type>", string.Empty, true);
      _openXML.ReplaceAllTagValues("<meeting_date>", string.Empty, true);
      _openXML.ReplaceAllTagValues("<meeting_time>", string.Empty, true);
      _openXML.ReplaceAllTagValues("<meeting_location>", string.Empty, true);
      _openXML.Replace_TextTags("next_meeting", true);
    }

    /// <summary>
    /// tagValue names the tag, and defaultValue is the format used when the tag has no format
    /// attribute. For "meeting_date" the pattern matches "&lt;meeting_date&gt;" and
    /// "&lt;meeting_date format="MMMM d"&gt;" but not "&lt;next_meeting_date&gt;", since a match
    /// must contain "&lt;meeting_date".
    /// </summary>
    public void ReplaceAllMeetingDateTimeTags(DateTime dateTime, string tagValue, string defaultValue) {
      string tagSearchExpression = "<" + tagValue + "(>|\\s+.*?>)";

      DocumentFormat.OpenXml.OpenXmlElement tagLocation = _openXML.FindText(tagSearchExpression, false, true);

      // Each pass searches again from the top, so the loop ends when no match remains; a
      // match whose tag comes back empty is left in place and ends the loop.
      while(tagLocation != null) {
        string tag = _openXML.GetXMLTag(tagLocation, tagValue);
        if(!string.IsNullOrEmpty(tag)) {
          _openXML.ReplaceTag(tagLocation, tag, getDateTimeFormat(dateTime, tag, defaultValue), "");
        } else {
          break;
        }
        tagLocation = _openXML.FindText(tagSearchExpression, false, true);
      }
    }

    /// <summary>
    /// Returns the first quoted value of attributeName; for example, format="dd MMM" yields dd MMM.
    /// With no match, including when the quotes are not plain double quotes, defaultValue is
    /// returned.
    /// </summary>
    private string ReadTagAttributeValue(string sourceText, string attributeName, string defaultValue) {
      string result = defaultValue;
      string attributeValuePattern = attributeName + "=\"(.*?)\"";
      Match valueMatcher = Regex.Match(sourceText, attributeValuePattern);
      if(valueMatcher.Success) {
        result = valueMatcher.Groups[1].Value;
      }
      return result;
    }

    /// <summary>
    /// The format comes from the tag's format attribute after quote normalisation, or else from
    /// defaultValue. A format string .NET rejects, such as the single letter "q", raises
    /// FormatException, which is logged and replaced by the DateTime's default ToString output.
    /// </summary>
    private string getDateTimeFormat(DateTime dateTime, string tag, string defaultValue) {

      tag = normalizeQuotesForRegex(tag);
      string result;
      string dateTimeFormat = ReadTagAttributeValue(tag, "format", defaultValue);

      try {
        result = dateTime.ToString(dateTimeFormat);
      } catch(FormatException formatException) {
        ErrorViewerWriter.Write(formatException, null, Microsoft.Extensions.Logging.LogLevel.Error);
        result = dateTime.ToString();
      }

      return result;
    }

    //These characters cause an exception in the open XML function IsMatch when the date tags
    //are checked for a specific format string, and these characters are used up to the end quote
    //This function replaces those open and closing quotes with a quote marks that will not cause
    //a failure
    private static string normalizeQuotesForRegex(string tag) {
      string result;
      result = tag.Replace('”', '"').Replace('“', '"').Replace('\x93', '"').Replace('\x94', '"').Replace('\v', '"');
      return result;
    }

    private void ReplaceEmptyFieldTags() {
      AgendaTextTypeList agendaTextTypeList = AgendaTextTypeList.GetFieldTypes(_session);
      foreach(AgendaTextType agendaTextType in agendaTextTypeList) {
        _openXML.ReplaceAllTagValues("<#" + agendaTextType.Text + ">", string.Empty, true);
      }
    }

    /// <summary>
    /// Builds an id from a prefix and the number: section 42 gives "S42" and item 42 gives "I42".
    /// </summary>
    private string getBookmarkID(bool isSection, long sectionOrItemId) {
      string result = string.Empty;
      if(isSection) {
        result = "S" + sectionOrItemId.ToString();
      } else {
        result = "I" + sectionOrItemId.ToString();
      }

      return result;
    }

    /// <summary>
    /// Matches each content control by its title. Fixed titles map to item, meeting and
    /// next-meeting values, which become null when that meeting is absent, and any other title is
    /// looked up in the field values gathered by ReplaceItemTag.
    /// </summary>
    private void ReplaceContentControlValues(AgendaItem agendaItem,
      Dictionary<string, string> agendaTextList, Meeting meeting, Meeting nextMeeting, string itemTitle) {
      foreach(OpenXML.ContentControl contentControl in _openXML.GetAllContentControls()) {
        // Reset for each control so that a Tag format on one date control does not carry over to
        // the next.
        string dateFormat = _dateFormat;
        switch(contentControl.Title) {
          case "TITLE":
            _openXML.ReplaceContentControlText(itemTitle, contentControl);
            break;
          case "ITEM_TYPE":
            _openXML.ReplaceContentControlText(agendaItem.AgendaItemTypeName, contentControl);
            break;
          case "NUMBER":
            _openXML.ReplaceContentControlText(agendaItem.Number, contentControl);
            break;
          case "MEETING_NAME":
            _openXML.ReplaceContentControlText(meeting?.Name, contentControl);
            break;
          case "MEETING_TYPE":
            _openXML.ReplaceContentControlText(meeting?.MeetingTypeName, contentControl);
            break;
          case "MEETING_LOCATION":
            _openXML.ReplaceContentControlText(meeting?.Location, contentControl);
            break;
          case "MEETING_DATE":
            // A non-empty Tag on the control is used as the date format string in place of the
            // settings format.
            if(contentControl.Tag.IsNotNullOrEmpty()) {
              dateFormat = contentControl.Tag;
            }
            _openXML.ReplaceContentControlText(meeting?.Time.ToString(dateFormat), contentControl);
            break;
          case "NEXT_MEETING_NAME":
            _openXML.ReplaceContentControlText(nextMeeting?.Name, contentControl);
            break;
          case "NEXT_MEETING_TYPE":
            _openXML.ReplaceContentControlText(nextMeeting?.MeetingTypeName, contentControl);
            break;
          case "NEXT_MEETING_LOCATION":
            _openXML.ReplaceContentControlText(nextMeeting?.Location, contentControl);
            break;
          case "NEXT_MEETING_DATE":
            if(contentControl.Tag.IsNotNullOrEmpty()) {
              dateFormat = contentControl.Tag;
            }
            _openXML.ReplaceContentControlText(nextMeeting?.Time.ToString(dateFormat), contentControl);
            break;
          default:
            // Dictionary keys are unique, so SingleOrDefault cannot find two. With no match it
            // returns a pair whose Value is null, and the control keeps its template text; a field
            // whose value is null is left the same way.
            KeyValuePair<string, string> agendaText = agendaTextList.SingleOrDefault(t => t.Key == contentControl.Title);
            if(agendaText.Value != null) {
              _openXML.ReplaceContentControlText(agendaText.Value, contentControl);
            }
            break;
        }
      }
    }
  }

  /// <summary>
  /// Finds the template tables a minutes document uses, each marked by the paragraph just before
  /// it, and chooses the table for a section or item by level and caption.
  /// </summary>
  public class TemplateTables {
    /// <summary>
    /// Captions are compared after upper-casing the preceding paragraph's text, which is why these
    /// constants are upper case.
    /// </summary>
    public static class TableDescriptors {
      public const string LEVEL = "LEVEL";
      public const string MINUTE = "MINUTE";
      public const string ACTION = "ACTION";
      public const string MOTION = "MOTION";
      public const string VOTE = "VOTE";
      public const string VOTE_CONSENT = "CONSENT VOTE";
      public const string VOTE_VOICE = "VOICE VOTE";
      public const string ROLL_CALL = "ROLL CALL";
      public const string ROLL_CALL_ITEM = "ROLL CALL ITEM";
      public const string ROLL_CALL_ADDITIONAL_ITEM = "ROLL CALL ADDITIONAL ITEM";

      public static class RollCallItemHeading {
        public const string PRESENT_VOTING = "ROLL CALL ITEM HEADING [PRESENT] [VOTING]";
        public const string ABSENT_VOTING = "ROLL CALL ITEM HEADING [ABSENT] [VOTING]";
        public const string PRESENT_NONVOTING = "ROLL CALL ITEM HEADING [PRESENT] [NON-VOTING]";
        public const string ABSENT_NONVOTING = "ROLL CALL ITEM HEADING [ABSENT] [NON-VOTING]";
      }
    }

    public TemplateTables() {
      Levels = new List<DocumentFormat.OpenXml.Wordprocessing.Table>();
      LevelOverrides = new Dictionary<string, DocumentFormat.OpenXml.Wordprocessing.Table>();
    }

    public List<DocumentFormat.OpenXml.Wordprocessing.Table> Levels { get; set; }
    public Dictionary<string, DocumentFormat.OpenXml.Wordprocessing.Table> LevelOverrides { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Minute { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Action { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Motion { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Vote_RollCall { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Vote_Consent { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table Vote_Voice { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCall { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallItem { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallAdditionalItem { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallItemHeading_Present_Voting { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallItemHeading_Absent_Voting { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallItemHeading_Present_NonVoting { get; set; }
    public DocumentFormat.OpenXml.Wordprocessing.Table RollCallItemHeading_Absent_NonVoting { get; set; }

    /// <summary>
    /// Only tables whose previous sibling is a paragraph are considered, and a repeated fixed
    /// caption keeps the later table. "LEVEL n" captions are appended to Levels in document order,
    /// so their numbers are not used as indexes. Any other non-blank caption goes into
    /// LevelOverrides, where a repeated caption makes Dictionary.Add throw.
    /// </summary>
    public void FindTemplateTables(OpenXML openXML) {
      foreach(DocumentFormat.OpenXml.Wordprocessing.Table table in openXML.AllTables) {
        if(table.PreviousSibling() != null && table.PreviousSibling() is DocumentFormat.OpenXml.Wordprocessing.Paragraph) {
          string prevNodeCaption = ((DocumentFormat.OpenXml.Wordprocessing.Paragraph)table.PreviousSibling()).InnerText.ToUpper();

          switch(prevNodeCaption) {
            case TableDescriptors.MINUTE:
              Minute = table;
              break;
            case TableDescriptors.ACTION:
              Action = table;
              break;
            case TableDescriptors.MOTION:
              Motion = table;
              break;
            case TableDescriptors.VOTE:
              Vote_RollCall = table;
              break;
            case TableDescriptors.VOTE_CONSENT:
              Vote_Consent = table;
              break;
            case TableDescriptors.VOTE_VOICE:
              Vote_Voice = table;
              break;
            case TableDescriptors.ROLL_CALL:
              RollCall = table;
              break;
            case TableDescriptors.ROLL_CALL_ITEM:
              RollCallItem = table;
              break;
            case TableDescriptors.ROLL_CALL_ADDITIONAL_ITEM:
              RollCallAdditionalItem = table;
              break;
            case TableDescriptors.RollCallItemHeading.PRESENT_VOTING:
              RollCallItemHeading_Present_Voting = table;
              break;
            case TableDescriptors.RollCallItemHeading.ABSENT_VOTING:
              RollCallItemHeading_Absent_Voting = table;
              break;
            case TableDescriptors.RollCallItemHeading.PRESENT_NONVOTING:
              RollCallItemHeading_Present_NonVoting = table;
              break;
            case TableDescriptors.RollCallItemHeading.ABSENT_NONVOTING:
              RollCallItemHeading_Absent_NonVoting = table;
              break;
            default:
              // A bare "LEVEL" or a caption such as "LEVEL 2[MOTION]" fails the pattern and
              // becomes an override key.
              if(prevNodeCaption.Trim().Length > 0) {
                if(Regex.IsMatch(prevNodeCaption, @"^LEVEL \d+$")) {
                  Levels.Add(table);
                } else {
                  LevelOverrides.Add(prevNodeCaption, table);
                }
              }
              break;
          }
        }
      }

      createDefaultTables(openXML);
    }

    /// <summary>
    /// Levels, Minute, Motion and the three vote tables get an empty table when missing. Action and
    /// the roll call tables stay null if the template lacks them.
    /// </summary>
    private void createDefaultTables(OpenXML openXML) {
      if(Levels.Count == 0) {
        Levels.Add(openXML.CreateEmptyTable(TableDescriptors.LEVEL));
      }
      if(Minute == null) {
        Minute = openXML.CreateEmptyTable(TableDescriptors.MINUTE);
      }
      if(Motion == null) {
        Motion = openXML.CreateEmptyTable(TableDescriptors.MOTION);
      }
      if(Vote_RollCall == null) {
        Vote_RollCall = openXML.CreateEmptyTable(TableDescriptors.VOTE);
      }
      if(Vote_Consent == null) {
        Vote_Consent = openXML.CreateEmptyTable(TableDescriptors.VOTE_CONSENT);
      }
      if(Vote_Voice == null) {
        Vote_Voice = openXML.CreateEmptyTable(TableDescriptors.VOTE_VOICE);
      }
    }

    /// <summary>
    /// level is 1-based. When Levels has fewer entries, for example level 3 with two level tables,
    /// the first table is used. A caption override uses a bracketed key, so caption "Consent" looks
    /// up "[CONSENT]"; otherwise an override named by the parent caption applies.
    /// </summary>
    public DocumentFormat.OpenXml.Wordprocessing.Table GetSectionTable(int level, string caption, string parentCaption) {
      DocumentFormat.OpenXml.Wordprocessing.Table resultingTable = Levels.Count >= level ? Levels[level - 1] : Levels[0];

      if(caption.Length > 0 && LevelOverrides.ContainsKey(string.Format("[{0}]", caption.ToUpper()))) {
        resultingTable = LevelOverrides[string.Format("[{0}]", caption.ToUpper())];
      } else if(parentCaption.Length > 0 && LevelOverrides.ContainsKey(parentCaption.ToUpper())) {
        resultingTable = LevelOverrides[parentCaption.ToUpper()];
      }

      return resultingTable;
    }

    /// <summary>
    /// Overrides apply only when parentCaption is non-empty. For level 2, item type "Motion" and
    /// parent "[CONSENT]", the keys are "LEVEL 2[MOTION]" and "[CONSENT][MOTION]". The
    /// parent-plus-type key wins. Failing that, an entry for the parent caption alone replaces even
    /// a level-plus-type match, which is kept only when neither parent key exists.
    /// </summary>
    public DocumentFormat.OpenXml.Wordprocessing.Table GetItemTable(int level, string itemTypeName,
      string parentCaption) {
      DocumentFormat.OpenXml.Wordprocessing.Table resultingTable = Levels.Count >= level ? Levels[level - 1] : Levels[0];

      if(parentCaption.Length > 0) {
        string level_itemType = "LEVEL " + level.ToString() + "[" + itemTypeName.ToUpper() + "]";
        string parentCaption_itemType = parentCaption.ToUpper() + "[" + itemTypeName.ToUpper() + "]";

        if(LevelOverrides.ContainsKey(level_itemType)) {
          resultingTable = LevelOverrides[level_itemType];
        }
        if(LevelOverrides.ContainsKey(parentCaption_itemType)) {
          resultingTable = LevelOverrides[parentCaption_itemType];
        } else if(LevelOverrides.ContainsKey(parentCaption.ToUpper())) {
          resultingTable = LevelOverrides[parentCaption.ToUpper()];
        }
      }

      return resultingTable;
    }
  }
}
