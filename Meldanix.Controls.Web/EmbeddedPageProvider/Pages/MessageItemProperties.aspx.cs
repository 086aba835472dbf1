/*
 * Builds a dialog page that shows the properties of one message item. On load it marks the page as
 * a dialog, notes whether the post came from the OLE menu, fills the localized labels, fetches a
 * properties element from the EIS service in one SOA request keyed by the posted msgItemID, and
 * then formats each value into protected strings for the markup. The property getters read from
 * that cached element on first use and keep what they read. loadMessageItemProperties must run
 * before addMessageItemTableValues: a getter called before the element exists catches the null
 * access and keeps its fallback value for the rest of the request.
 */
using Meldanix.Applications.Web;
using Meldanix.Common;
using Meldanix.Public;
using System;
using System.Web;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public class MessageItemProperties : WebClientBase
    {
        /// <summary>
        /// Set only when the posted form contains a fromOLEMenu field; the field's value itself is
        /// never read.
        /// </summary>
        protected bool fromOLEMenu = false;

        /// <summary>
        /// Label strings are filled by LocalizeStrings with no escaping. The markup emits them
        /// alongside the encoded values below.
        /// </summary>
        protected string strRcClose = string.Empty;

        protected string strRcMessageitemID = string.Empty;
        protected string strRcCompletedDate = string.Empty;
        protected string strRcCompletedTime = string.Empty;
        protected string strRcDateStored = string.Empty;
        protected string strRcTimeStored = string.Empty;
        protected string strRcMessageItemTypeNumber = string.Empty;
        protected string strRcMessageItemTypeName = string.Empty;
        protected string strRcCreatedBy = string.Empty;

        /// <summary>
        /// Display values are built by addMessageItemTableValues. Text taken from the service is
        /// HTML-encoded, and most values also get digit substitution and RTL markers.
        /// </summary>
        protected string strMessageItemNameVal = string.Empty;
        protected string strMessageItemIdVal = string.Empty;
        protected string strCompletedDateVal = string.Empty;
        protected string strCompletedTimeVal = string.Empty;
        protected string strDateStoredVal = string.Empty;
        protected string strTimeStoredVal = string.Empty;
        protected string strMessageItemTypeNumberVal = string.Empty;
        protected string strMessageItemTypeNameVal = string.Empty;
        protected string strCreatedByVal = string.Empty;

        /// <summary>
        /// Stays null if the service call failed. Each getter then catches the null access and
        /// falls back to an empty string, zero or a year-1 date.
        /// </summary>
        private IElement _msgItemPropertiesElement = null;

        /// <summary>
        /// A null string or -1 number means the value has not been read yet. Each getter fills its
        /// field once and returns the cached copy afterwards.
        /// </summary>
        private string _pageTitle = null;
        private long _msgItemID = -1;
        private string _msgItemName = null;
        private long _dateCompleted = -1;
        private long _archivalDate = -1;
        private long _typeId = -1;
        private string _typeName = null;
        private string _creator = null;
        private long _messageItemID = -1;

        /// <summary>
        /// The order is required: the labels, then the service fetch, then the formatting that
        /// reads the fetched element through the getters.
        /// </summary>
        protected void Page_Load(Object sender, EventArgs e)
        {
            IsDialog = true;
            if (Request.Form["fromOLEMenu"] != null)
            {
                // This OLE Menu Item is hard coded for sys msg properties so just set a flag
                fromOLEMenu = true;
            }

            LocalizeStrings();
            loadMessageItemProperties();
            addMessageItemTableValues();
        }

        private void LocalizeStrings()
        {
            strRcClose = Localize("STR_RC_CLOSE", EscapeType.None);

            strRcMessageitemID = Localize("STR_OS_MESSAGEITEM_ID", EscapeType.None);
            strRcCompletedDate = Localize("STR_RC_TS_DATETAKEN", EscapeType.None);
            strRcCompletedTime = Localize("STR_RC_TIMECOMPLETED", EscapeType.None);
            strRcDateStored = Localize("STR_RC_DATESTORED", EscapeType.None);
            strRcTimeStored = Localize("STR_RC_TIMESTORED", EscapeType.None);
            strRcMessageItemTypeNumber = Localize("STR_RC_TOK_MESSAGE_ITEM_TYPE_ID", EscapeType.None);
            strRcMessageItemTypeName = Localize("STR_RC_CATEGORY_MESSAGE_DATA_TYPE", EscapeType.None);
            strRcCreatedBy = Localize("STR_RC_CREATEDBY", EscapeType.None);
        }

        private void addMessageItemTableValues()
        {
            strMessageItemNameVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(MessageItemName)), true);
            strMessageItemIdVal = HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(MessageItemID.ToString()));

            // If DateCompleted is not the empty-time value, the real date and time are shown.
            // Otherwise both cells show the localized in-process text in angle brackets. That text
            // is HTML-encoded so the brackets render literally, so "In Process" becomes &lt;In
            // Process&gt;.
            if (!BelviZaEmptyTime.IsBelviZaNull(DateCompleted)) {
                strCompletedDateVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(DateCompleted.ToShortDateString()), true);
                strCompletedTimeVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(DateCompleted.ToShortTimeString()), true);
            }
            else
            {
                String strInProcessIndicator = HttpUtility.HtmlEncode(String.Format("<{0}>", Localize("STR_RC_IN_PROCESS", EscapeType.None)));
                strCompletedDateVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(strInProcessIndicator, true);
                strCompletedTimeVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(strInProcessIndicator, true);
            }

            // The archival date has no empty-time check. When the service gave no createddate, the
            // year-1 fallback date is displayed as is.
            strDateStoredVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(ArchivalDate.ToShortDateString()), true);
            strTimeStoredVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(ArchivalDate.ToShortTimeString()), true);

            strMessageItemTypeNumberVal = HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(TypeId.ToString()));
            strMessageItemTypeNameVal = DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(DateTimeFormatUtility.PerformDigitSubstitution(TypeName)), true);

            // The creator name is only HTML-encoded, with no digit substitution or RTL markers.
            strCreatedByVal = HttpUtility.HtmlEncode(Creator);
        }

        /// <summary>
        /// The request is sent at most once per page instance. Any exception, such as a missing
        /// session id, a failed call or a missing properties element, leaves the element null.
        /// </summary>
        private void loadMessageItemProperties()
        {
            if (_msgItemPropertiesElement == null)
            {
                try
                {
                    // If Session["sessionID"] is missing, ToString throws here and the catch below
                    // handles it.
                    IRequest serverRequest = Soa.CreateRequest("EIS", @"OBAdapter_EISMessageItemType\GetMessageItemProperties", Session["sessionID"].ToString());
                    serverRequest.AddParameter("containerID", MessageItemContainerID);
                    IResponse serverResponse = Soa.ExecuteRequest(serverRequest);
                    _msgItemPropertiesElement = serverResponse.Parameters.AccessElement("properties");
                }
                catch
                {
                    _msgItemPropertiesElement = null;
                }
            }
        }

        /// <summary>
        /// The title is built once and cached. If localizing it throws, for example because a
        /// non-numeric msgItemID makes MessageItemContainerID fail, the fixed English title is used
        /// instead.
        /// </summary>
        public string GetPageTitle()
        {
            if (_pageTitle == null)
            {
                try
                {
                    _pageTitle = Localize("STR_RC_MSGITEM_INFO_FOR_ID", EscapeType.None, new object[] { DateTimeFormatUtility.PerformDigitSubstitution(MessageItemContainerID.ToString()) });
                }
                catch
                {
                    _pageTitle = "Message Item Information";
                }
            }

            return _pageTitle;
        }

        /// <summary>
        /// The value is read from the posted form, not from the service. Convert.ToInt64 turns a
        /// missing field into 0 and throws on non-numeric text.
        /// </summary>
        public long MessageItemContainerID
        {
            get
            {
                if (_msgItemID == -1)
                {
                    _msgItemID = Convert.ToInt64(Request.Form["msgItemID"]);
                }
                return _msgItemID;
            }
        }

        /// <summary>
        /// Returns the "name" property. A missing element or key yields an empty string, which is
        /// cached like a real value.
        /// </summary>
        public String MessageItemName
        {
            get
            {
                if (_msgItemName == null)
                {
                    try
                    {
                        _msgItemName = _msgItemPropertiesElement.Properties["name"].ToString();
                    }
                    catch
                    {
                        _msgItemName = String.Empty;
                    }
                }
                return _msgItemName;
            }
        }

        /// <summary>
        /// The date is cached as an epoch number and converted to a DateTime on every call. If the
        /// property is missing, the epoch of 1 January of year 1 is stored. The cache check is
        /// "&lt; 0" rather than "== -1".
        /// </summary>
        public DateTime DateCompleted
        {
            get
            {
                if (_dateCompleted < 0)
                {
                    try
                    {
                        _dateCompleted = Convert.ToInt64(_msgItemPropertiesElement.Properties["completeddate"].ToString());
                    }
                    catch
                    {
                        _dateCompleted = Utility.DateTimeToEpoch(new DateTime(1, 1, 1));
                    }
                }

                return Utility.EpochToDateTime(_dateCompleted);
            }
        }

        /// <summary>
        /// The value comes from the "createddate" property and is read the same way as
        /// DateCompleted.
        /// </summary>
        public DateTime ArchivalDate
        {
            get
            {
                if (_archivalDate < 0)
                {
                    try
                    {
                        _archivalDate = Convert.ToInt64(_msgItemPropertiesElement.Properties["createddate"].ToString());
                    }
                    catch
                    {
                        _archivalDate = Utility.DateTimeToEpoch(new DateTime(1, 1, 1));
                    }
                }

                return Utility.EpochToDateTime(_archivalDate);
            }
        }

        /// <summary>
        /// The fallback is 0, not -1, so a failed read is cached and not retried.
        /// </summary>
        public long TypeId
        {
            get
            {
                if (_typeId == -1)
                {
                    try
                    {
                        _typeId = Convert.ToInt64(_msgItemPropertiesElement.Properties["msgitemtypeid"].ToString());
                    }
                    catch
                    {
                        _typeId = 0;
                    }
                }
                return _typeId;
            }
        }

        /// <summary>
        /// Returns the "msgitemtype" property, or an empty string when it cannot be read.
        /// </summary>
        public String TypeName
        {
            get
            {
                if (_typeName == null)
                {
                    try
                    {
                        _typeName = _msgItemPropertiesElement.Properties["msgitemtype"].ToString();
                    }
                    catch
                    {
                        _typeName = String.Empty;
                    }
                }

                return _typeName;
            }
        }

        /// <summary>
        /// The name is taken from the "UserName" property of the properties element.
        /// </summary>
        public String Creator
        {
            get
            {
                if (_creator == null)
                {
                    try
                    {
                        _creator = _msgItemPropertiesElement.Properties["UserName"].ToString();
                    }
                    catch
                    {
                        _creator = String.Empty;
                    }
                }

                return _creator;
            }
        }

        /// <summary>
        /// This is the "id" property returned by the service. It is distinct from
        /// MessageItemContainerID, which was posted and sent as containerID. A failed read yields
        /// 0.
        /// </summary>
        public long MessageItemID
        {
          get
          {
            if (_messageItemID == -1)
            {
              try
                {
                  _messageItemID = Convert.ToInt64(_msgItemPropertiesElement.Properties["id"].ToString());
              }
              catch
              {
                  _messageItemID = 0;
              }
            }

            return _messageItemID;
          }
        }

        /// <summary>
        /// Page_Load is attached before base.OnInit runs, so it is registered before the page's
        /// Load event is raised.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
