/*
 * Declares an internal enum of string keys, one per member, with no behaviour of its own. Members
 * take implicit values from 0 upward in declaration order, so a member's position alone fixes its
 * number. Eighteen members also carry a DatePickerVariable attribute with a string argument, one
 * of them twice. That attribute text can only be read by reflection on the member's field. By
 * name, the members fall into loose blocks: general prompts, date picker texts, day and month
 * names, grid messages, editor and validation messages, form commands, text editor labels, and
 * folder and filter messages.
 */
using System.Linq.Expressions;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    internal enum WorkviewViewerLocaleStrings
    {
        /// <summary>
        /// STR_RC_EDIT is 0, and each following member is one higher, so STR_RC_APPLY is 1 and
        /// STR_RC_NORMAL is 2. Inserting or removing a member shifts the value of every member
        /// after it. That matters to any code that keeps or sends these keys as numbers rather than
        /// names.
        /// </summary>
        STR_RC_EDIT,
        STR_RC_APPLY,
        STR_RC_NORMAL,
        /// <summary>
        /// From STR_RC_CLEAR (3) through STR_RC_TIME (8), each member also carries a
        /// DatePickerVariable name. The attribute text is independent of the member name, so
        /// renaming either one leaves the other unchanged.
        /// </summary>
        [DatePickerVariable("clearText")]
        STR_RC_CLEAR,
        [DatePickerVariable("closeText")]
        STR_RC_CLOSE,
        /// <summary>
        /// STR_RC_TODAY carries two DatePickerVariable attributes, which compiles only if that
        /// attribute allows multiple uses. Code that reads just one attribute per member would miss
        /// either currentText or currentBigText.
        /// </summary>
        [DatePickerVariable("currentText"), DatePickerVariable("currentBigText")]
        STR_RC_TODAY,
        [DatePickerVariable("prevText")]
        STR_RC_PREVIOUS,
        [DatePickerVariable("nextText")]
        STR_RC_NEXT,
        [DatePickerVariable("timeText")]
        STR_RC_TIME,
        /// <summary>
        /// STR_RC_TRUE (9) through STR_RC_WV_CONFIRM_DELETE_OBJECT (26) have no attribute, so a
        /// reflection lookup for a DatePickerVariable on any of them finds nothing.
        /// </summary>
        STR_RC_TRUE,
        STR_RC_FALSE,
        STR_RC_SEARCH,
        STR_RC_OK,
        STR_RC_YES,
        STR_RC_NO,
        STR_RC_OTHER,
        STR_RC_CONFIRM,
        STR_RC_CANCEL,
        STR_RC_ADD,
        STR_RC_DELETE,
        STR_RC_DONE,
        STR_RC_WV_SCRIPTNOTCONFIGURED,
        STR_RC_SELECT_EXTENDED_CLASS,
        STR_RC_WV_SELECT_OBJECT_TYPE,
        STR_RC_SAVEFILTER,
        STR_RC_WV_FORMCREATED,
        STR_RC_WV_CONFIRM_DELETE_OBJECT,
        /// <summary>
        /// Twelve more attributed members follow, valued 27 through 38. With the six above, 18
        /// members carry the attribute, making 19 attribute instances because STR_RC_TODAY has two.
        /// </summary>
        [DatePickerVariable("clearStatus")]
        STR_RC_WV_VIEW_DATEPICKER_CLEAR_STATUS,
        [DatePickerVariable("closeStatus")]
        STR_RC_WV_VIEW_DATEPICKER_CLOSE_STATUS,
        [DatePickerVariable("prevStatus")]
        STR_RC_WV_VIEW_DATEPICKER_PREVIOUS_STATUS,
        [DatePickerVariable("prevBigStatus")]
        STR_RC_WV_VIEW_DATEPICKER_PREVIOUS_YEAR,
        [DatePickerVariable("nextStatus")]
        STR_RC_WV_VIEW_DATEPICKER_NEXT_STATUS,
        [DatePickerVariable("nextBigStatus")]
        STR_RC_WV_VIEW_DATEPICKER_NEXT_YEAR,
        [DatePickerVariable("monthStatus")]
        STR_RC_WV_VIEW_DATEPICKER_CURRENT_MONTH,
        [DatePickerVariable("yearStatus")]
        STR_RC_WV_VIEW_DATEPICKER_CURRENT_YEAR,
        [DatePickerVariable("weekHeader")]
        STR_RC_WV_VIEW_DATEPICKER_WEEK_HEADER,
        [DatePickerVariable("weekStatus")]
        STR_RC_WV_VIEW_DATEPICKER_WEEK_STATUS,
        [DatePickerVariable("dayStatus")]
        STR_RC_WV_VIEW_DATEPICKER_DAY_STATUS,
        [DatePickerVariable("initStatus")]
        STR_RC_WV_VIEW_DATEPICKER_SELECT_A_DATE,
        /// <summary>
        /// STR_RC_ATTACHDOCUMENT through STR_RC_WV_REMOVE_CONFIRM take values 39 to 44. No member
        /// from here to the end of the enum has a DatePickerVariable attribute.
        /// </summary>
        STR_RC_ATTACHDOCUMENT,
        STR_UV_WV_OPEN_IN_NEW_WINDOW,
        STR_RC_WV_OPEN_OBJECT,
        STR_RC_RETRIEVE_ALL_RESULTS,
        STR_RC_WV_DELETE_CONFIRM,
        STR_RC_WV_REMOVE_CONFIRM, 
        /// <summary>
        /// The three day blocks each run Sunday to Saturday in seven members: STR_RC_SUNDAY is 45,
        /// STR_RC_SUN is 52 and STR_RC_SU is 59. Within a block, the offset from its Sunday member
        /// equals the System.DayOfWeek value, so Wednesday is 45 + 3 = 48. Such arithmetic holds
        /// only while the blocks stay contiguous and keep this order.
        /// </summary>
        STR_RC_SUNDAY,STR_RC_MONDAY,STR_RC_TUESDAY,STR_RC_WEDNESDAY,STR_RC_THURSDAY,STR_RC_FRIDAY,STR_RC_SATURDAY,
        STR_RC_SUN,STR_RC_MON,STR_RC_TUE,STR_RC_WED,STR_RC_THU,STR_RC_FRI,STR_RC_SAT,
        STR_RC_SU,STR_RC_MO,STR_RC_TU,STR_RC_WE,STR_RC_TH,STR_RC_FR,STR_RC_SA,
        /// <summary>
        /// The full month names run January to December as 66 through 77, and the abbreviations as
        /// 78 through 89. Both blocks hold twelve members, so month m (1 to 12) sits at its block's
        /// first member plus m minus 1; for example, March is 66 + 3 - 1 = 68.
        /// </summary>
        STR_RC_JANUARY, STR_RC_FEBRUARY, STR_RC_MARCH, STR_RC_APRIL, STR_RC_MAY, STR_RC_JUNE,STR_RC_JULY, STR_RC_AUGUST, STR_RC_SEPTEMBER, STR_RC_OCTOBER, STR_RC_NOVEMBER, STR_RC_DECEMBER,
        STR_RC_WV_JAN_ABBR, STR_RC_WV_FEB_ABBR, STR_RC_WV_MAR_ABBR, STR_RC_WV_APR_ABBR, STR_RC_WV_MAY_ABBR, STR_RC_WV_JUN_ABBR,
        /// <summary>
        /// The abbreviation block spans two source lines but is one unbroken run, so
        /// STR_RC_WV_JUL_ABBR follows STR_RC_WV_JUN_ABBR directly at 84.
        /// </summary>
        STR_RC_WV_JUL_ABBR, STR_RC_WV_AUG_ABBR, STR_RC_WV_SEP_ABBR, STR_RC_WV_OCT_ABBR, STR_RC_WV_NOV_ABBR, STR_RC_WV_DEC_ABBR,
        STR_RC_WV_OBJECTS_DELETED_STATUS_MESSAGE,
        STR_RC_WV_CANNOT_DELETE_FROM_DISTINCT_FILTER,

        //grid control resources
        STR_RC_WV_UC_EDITORS_NO_RESULTS,
        STR_RC_WV_UC_EDITORS_SHOW_DROP_DOWN_TOOLTIP,
        STR_RC_WV_UC_EDITORS_CLEAR_VALUE,
        STR_RC_WV_UC_GRID_NO_WIDGET_LOADED,
        STR_RC_WV_UC_GRID_AUTO_GENERATE_NO_COLS_ERROR,
        STR_RC_WV_UC_GRID_CANNOT_CHANGE_OPTION,
        STR_RC_WV_UC_GRID_CANNOT_ENABLE_OPTION,
        STR_RC_WV_UC_GRID_NO_PRIMARY_KEY,
        STR_RC_WV_UC_GRID_ROW_OUT_RANGE,
        STR_RC_WV_UC_GRID_COLUMN_KEY_ERROR,
        STR_RC_WV_UC_GRID_COLUMN_INDEX_ERROR,
        STR_RC_WV_UC_GRID_RECORD_NOT_FOUND,
        STR_RC_WV_UC_GRID_NO_COLUMN_FOUND,
        STR_RC_WV_UC_GRID_COLUMN,
        STR_RC_WV_UC_VIRTUALIZATION_ERROR,
        STR_RC_WV_UC_GRID_AUTO_GENERATE_ERROR,
        STR_RC_WV_UC_GRID_TEMPLATING_ERROR,
        STR_RC_WV_UC_GRID_EXPAND_ROW_LABEL,
        STR_RC_WV_UC_GRID_COLLAPSE_ROW_LABEL,
        STR_RC_WV_UC_GRID_GRPBY_DRAG_COLUMN_TOOLTIP,
        STR_RC_WV_UC_GRID_GRPBY_EXPAND_TOOLTIP,
        STR_RC_WV_UC_GRID_GRPBY_COLLAPSE_TOOLTIP,
        STR_RC_WV_UC_GRID_GRPBY_REMOVE_TOOLTIP,
        /// <summary>
        /// Filtering labels come in a first run of twelve operator labels starting at 115 and a
        /// second run of twelve starting at 131. The runs do not match position for position: the
        /// second ends with AFTER and BEFORE where the first has ON and NOT_ON. So neither run can
        /// be derived from the other by a fixed offset.
        /// </summary>
        STR_RC_WV_UC_GRID_FILTERING_STARTS_WITH_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ENDS_WITH_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_CONTAINS_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_DOES_N_C_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_EQUALS_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_DOES_NOT_E_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_GT_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LT_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_GT_OR_E_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LT_OR_E_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ON_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_ON_ELIPSE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_EMPTY_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_EMPTY_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NULL_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_NULL_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_STARTS_WITH_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ENDS_WITH_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_CONTAINS_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_CONT_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_EQUALS_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_E_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_GT_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LT_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_GT_OR_E_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LT_OR_E_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_AFTER_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_BEFORE_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_TODAY_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_YESTURDAY_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_THIS_MON_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LAST_MON_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NEXT_MON_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_THIS_YR_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_LAST_YR_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NEXT_YR_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_CLEAR_FILTER_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NO_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ON_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_NOT_ON_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ADVANCED_LABEL,
        STR_RC_WV_UC_GRID_FILTERING_ADVANCED_SEARCH,
        STR_RC_WV_UC_GRID_FILTERING_FOL_SHOW_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_FOL_CRITERIA_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_ANY_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_ALL_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_MAX_FILTERS_ERROR,
        STR_RC_WV_UC_GRID_FILTERING_SUMMARY_LBL,
        STR_RC_WV_UC_GRID_FILTERING_MATCH_REC_TEMP,
        STR_RC_WV_UC_GRID_FILTERING_DIALOG_CLEAR_LBL,
        STR_RC_WV_UC_GRID_FILTERING_TOOLTIP_TEMP,
        STR_RC_WV_UC_GRID_FILTERING_FILTER_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_ADVAC_FIL_TEXT,
        STR_RC_WV_UC_GRID_FILTERING_SIMPLE_FIL_TOOLTIP,
        STR_RC_WV_UC_GRID_MISSING_FEATURE_CHOOSE,
        STR_RC_WV_UC_GRID_PAGING_NEXT_BTN_LABEL,
        STR_RC_WV_UC_GRID_PAGING_PREV_BTN_LABEL,
        STR_RC_WV_UC_GRID_PAGING_CURRENT_PG_IDX_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_NUM_REC_PER_PG_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_CURRENT_TOOLTIP,
        STR_RC_CURRENT_REC_RANGE,
        STR_RC_WV_UC_GRID_PAGING_PREVIOUS_PAGE_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_NEXT_PAGE_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_FIRST_PAGE_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_LAST_PAGE_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_PG_SIZE_LED_LABEL,
        STR_RC_WV_UC_GRID_PAGING_PG_SIZE_TRL_LABEL,
        STR_RC_WV_UC_GRID_PAGING_CURRENT_PG_LED_LBL_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_CURRENT_PG_TRL_LBL_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_PAGE_TOOLTIP,
        STR_RC_WV_UC_GRID_PAGING_RECORD_TEMP,
        STR_RC_WV_UC_GRID_SELECTION_ERROR,
        STR_RC_WV_UC_GRID_SORTING_SORTED_TOOLTIP,
        STR_RC_WV_UC_GRID_SORTING_TOOLTIP,
        /// <summary>
        /// Prefixes vary inside a block, as with STR_RC_WVC_ASCENDING here or
        /// STR_RC_CURRENT_REC_RANGE among the paging keys. Selecting members by name prefix
        /// therefore does not yield whole blocks; only declaration order does.
        /// </summary>
        STR_RC_WVC_ASCENDING,
        STR_RC_WVC_DESCENDING,
        STR_RC_WV_UC_GRID_DONE_TOOLTIP,
        STR_RC_WV_UC_GRID_CANCEL_TOOLTIP,
        STR_RC_WV_UC_GRID_ADD_NEW_ROW,
        STR_RC_WV_UC_GRID_ADD_NEW_ROW_TOOL,
        STR_RC_WV_UC_GRID_DELETE_ROW_TOOLTIP,
        STR_RC_WV_UC_GRID_UPDATE_REQUIRES_IGEDITORS,
        STR_RC_WV_UC_GRID_UPDATE_REQUIRES_IGCOMBO,
        STR_RC_WV_UC_GRID_UPDATE_REQUIRES_RATING,
        STR_RC_WV_UC_GRID_UPDATING_NEEDS_VALIDATOR,
        STR_RC_WV_UC_GRID_UPDATE_HIDDEN_COL_VALIDA,
        STR_RC_WV_UC_GRID_UPDATE_PENDING,
        
        /// <summary>
        /// A second run starts here at 202 with STR_RC_INCREMENT. The blank line before it does not
        /// affect numbering.
        /// </summary>
        STR_RC_INCREMENT,
        STR_RC_DECREMENT,
        STR_RC_WV_UC_SHOW_LIST,
        STR_RC_WV_UC_EDITORS_SHOW_CALENDAR,
        STR_RC_CLEAR_THE_RELATIONSHIP_TOOLTIP,
        STR_RC_GREATER_THAN_999,
        STR_RC_SHOW_MENU,
        STR_RC_VALIDATIONERROR,
        STR_RC_WV_VALIDATION_TIMER,
        STR_UC_UFORMS_LENGTH_ERROR,
        STR_UC_UFORMS_CURRENCY_ERROR,
        STR_RC_INVALID_VALUE,
        STR_WV_VAL_DATASET_INVALID_VALUE,
        STR_UC_UFORMS_REQUIRED_ERROR,
        STR_RC_WV_USER_HAS_NO_RIGHTS_TO_SCREEN_EXCEPTION,
        STR_UC_UFORMS_DATATYPE_ERROR_AN,
        STR_UC_UFORMS_DATATYPE_ERROR,
        STR_UC_UFORMS_ALPHANUMERIC,
        STR_UC_UFORMS_CURRENCY,
        STR_UC_UFORMS_DATE,
        STR_RC_WVC_DATE_TIME,
        STR_UC_UFORMS_FLOATINGPOINT,
        STR_RC_WV_INVALID_INTEGER_RANGE,
        STR_RC_WV_UC_INVALID_INTEGER,
        STR_RC_WV_UC_INVALID_DATE,
        STR_RC_UC_WV_INVALID_DATETIME,
        STR_RC_UC_WV_INVALID_CURRENCY,
        STR_RC_UC_WV_INVALID_BOOLEAN,
        STR_RC_UC_WV_INVALID_FLOAT,
        STR_RC_WV_INVALID_DECIMAL,
        STR_RC_UC_WV_INVALID_MASK,
        STR_RC_WV_ADD_TO_STATIC_FOLDER,
        STR_RC_WORKVIEW_EDITABLE_FILTER_ISSUE,
        STR_RC_CUT,
        STR_RC_COPY,
        STR_RC_PASTE,
        STR_RC_SELECTALL,
        STR_RC_SAVE,
        STR_RC_SAVEANDCLOSE,
        STR_RC_SAVEANDNEW,
        STR_RC_COPYOBJECT,
        STR_RC_REFRESH,
        STR_RC_SENDEMAIL,
        STR_RC_PRINTPREVIEW,
        STR_RC_PRINT,
        STR_RC_WV_NAVIGATION,
        STR_RC_FIRST_VIEW,
        STR_RC_NEXT_VIEW,
        STR_RC_PREVIOUS_VIEW,
        STR_RC_LAST_VIEW,
        STR_RC_FIRSTOBJECT,
        STR_RC_LASTOBJECT,
        STR_RC_PREVIOUSOBJECT,
        STR_RC_NEXTOBJECT,
        STR_RC_RESET,
        STR_UC_LOOKUPRELATEDITEM,
        STR_RC_CREATEOBJECT,
        STR_RC_WVC_LEGEND_CUR_DATE_TIME,
        STR_RC_WVC_LEGEND_CURRENT_DATE,
        STR_RC_ADDDOCUMENT,
        STR_RC_WV_RETRIEVE_FILTER_RESULTS,
        STR_RC_WV_UC_FORMAT,
        STR_RC_WV_UC_FILE_NAME,
        STR_RC_WV_UC_OPTIONAL,
        STR_RC_UC_WV_REDACTOR_INSERT_IMAGE,
        STR_RC_WV_FILE,
        STR_RC_WV_UC_REDACTOR_LINK,
        STR_RC_WV_UC_REDACTOR_BOLD,
        STR_RC_WV_UC_REDACTOR_ITALIC,
        STR_RC_STRIKETHROUGH,
        STR_RC_UNDERLINE,
        STR_RC_WV_UC_REDACTOR_LISTS_LABEL,
        STR_RC_WV_UC_REDACTOR_INSERT_LINK,
        STR_RC_WV_UC_REDACTOR_EDIT_LINK,
        STR_RC_WV_UC_OPEN_IN_NEW,
        STR_RC_WV_UC_REDACTOR_UNLINK,
        STR_RC_WV_UC_REDACTOR_INSERT,
        STR_RC_WV_UC_REDACTOR_INSERT_VIDEO,
        STR_RC_TEXT,
        STR_RC_WV_UC_TITLE,
        STR_RC_WV_UC_REDACTOR_NORMAL_TEXT,
        STR_RC_WV_UC_REDACTOR_QUOTE,
        STR_RC_WV_UC_REDACTOR_CODE,
        /// <summary>
        /// HEADER1 through HEADER6 are consecutive at 285 through 290, so heading level n is
        /// HEADER1 plus n minus 1.
        /// </summary>
        STR_RC_WV_UC_REDACTOR_HEADER1,
        STR_RC_WV_UC_REDACTOR_HEADER2,
        STR_RC_WV_UC_REDACTOR_HEADER3,
        STR_RC_WV_UC_REDACTOR_HEADER4,
        STR_RC_WV_UC_REDACTOR_HEADER5,
        STR_RC_WV_UC_REDACTOR_HEADER6,
        STR_RC_NAME_OPTIONAL,
        STR_RC_WV_UC_REDACTOR_ORDERED_LIST,
        STR_RC_WV_UC_REDACTOR_UNORDERED_LIST,
        STR_RC_WV_UC_REDACTOR_OUTDENT,
        STR_RC_WV_UC_REDACTOR_INDENT,
        STR_RC_WV_UC_INSERT_HR,
        STR_RC_WV_UC_REDACTOR_UPLOAD_LABEL,
        STR_RC_WV_UC_REDACTOR_ACCESS_HELP_LABEL,
        STR_RC_WV_UC_REDACTOR_CAPTION,
        STR_RC_BULLETS,
        STR_RC_WV_UC_REDACTOR_NUMBER_LIST,
        STR_RC_IMAGE_POSITON,
        STR_RC_LEFT,
        STR_RC_RIGHT,
        STR_RC_WV_UC_CENTER,
        STR_RC_WV_UC_REDACTOR_ALIGN,
        STR_UC_ALIGNTEXTLEFTCAPTION,
        STR_RC_WV_CENTER_TEXT,
        STR_UC_ALIGNTEXTRIGHTCAPTION,
        STR_RC_JUSTIFY_TEXT,
        STR_RC_UPLOAD,
        STR_RC_WV_CHOOSE,
        STR_RC_WV_UC_REDACTOR_FONT_COLOR,
        STR_RC_WV_UC_REDACTOR_BACK_COLOR,
        STR_RC_SELECT_FONT,
        STR_RC_REMOVE_FONT,
        STR_SELECT_FONT_SIZE,
        STR_RC_REMOVE_FONT_SIZE,
        STR_RC_FULLSCREEN,
        STR_RC_WV_UC_REDACTOR_STYLE_LABEL,
        STR_RC_PROPERTIES,
        STR_RC_WV_UC_REDACTOR_HTML,
        STR_RC_WV_UC_REDACTOR_TABLE,
        STR_RC_WV_UC_REDACTOR_INSERT_TABLE,
        STR_RC_WV_UC_REDACTOR_ADD_ROW_ABOVE,
        STR_RC_WV_UC_REDACTOR_ADD_ROW_BELOW,
        STR_RC_WV_UC_REDACTOR_ADD_COLUMN_LEFT,
        STR_RC_WV_UC_REDACTOR_ADD_COLUMN_RIGHT,
        STR_RC_WV_UC_REDACTOR_ADD_HEADER,
        STR_RC_WV_UC_REDACTOR_DELETE_HEADER,
        STR_RC_WV_UC_REDACTOR_DELETE_COLUMN,
        STR_RC_WV_UC_REDACTOR_DELETE_ROW,
        STR_RC_WV_UC_REDACTOR_DELETE_TABLE,
        STR_RC_WV_UC_REDACTOR_FORMATTING,
        STR_RC_UNDO,
        STR_RC_REDO,
        STR_RC_NONE,
        STR_RC_WV_IMAGE_WEB_LINK,
        STR_RC_EMAIL,
        STR_URL,
        STR_RC_WV_VIDEO_HTML_CODE,
        STR_DOWNLOAD,
        STR_RC_WV_OR_CHOOSE,
        STR_RC_WV_DROP_FILE_HERE,
        STR_RC_DELETED,
        STR_RC_WV_ANCHOR,
        STR_RC_WV_OPEN_LINK_TAB,
        STR_RC_WV_UC_ALIGNMENT,
        STR_RC_SPECIFY_MORE_CRITERIA,
        STR_RC_TOO_MANY_RESULTS,
        STR_RC_CONFIRMDELETEOBJECT,
        STR_RC_CONFIRMDELETEDOCUMENT,
        STR_RC_FAILEDTODELETEOBJECT,
        STR_DiscardUnsavedChanges,
        STR_UC_FILTER_SETTINGS_RESET,
        STR_UC_FILTER_SETTINGS_SAVED,
        STR_UC_WV_SUBSCRIBESUCCESSFUL ,
        STR_UC_WV_UNSUBSCRIBESUCCESSFUL,
        STR_UC_ADDTOFAVORITES ,
        STR_UC_ADDTOPERSONALPAGE ,
        STR_UC_ADD_TILETOGRP,
        STR_RC_WV_SUBSCRIBE ,
        STR_RC_WV_UNSUBSCRIBE,
        STR_RC_WV_ASKRETURNSAVEOBJECT,
        STR_RC_WV_OBFOLDERS_EMPTY,
        STR_LOAD_MORE_ELLIPSIS,
        STR_CANNOT_EDIT_FILTER_OBJ_OPEN,
        STR_OBJ_OPEN_SURE_EDIT_FILTER,
        STR_RC_WV_DETACH_RELATIONSHIP_TOOLTIP,
        STR_RC_WV_FAILEDFILTERRESULTS,
        STR_RC_WV_CANNOT_LOAD_HIDDEN_VIEW,
        /// <summary>
        /// STR_RC_WVC_LOAD_VIEW_OBJECT is the last member, valued 372, which makes 373 members in
        /// all. Members appended after it leave every existing value unchanged, unlike insertions
        /// earlier in the list.
        /// </summary>
        STR_RC_WVC_LOAD_VIEW_OBJECT
        
    }
}
