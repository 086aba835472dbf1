using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// Log entry row. The element constructor and GetElement use the same property names, so an entry
  /// survives a round trip.
  /// </summary>
  public class SpsLog : DataObjectContainer<spslog>
  {
    /// <summary>
    /// Gets the unique id of this log entry.
    /// </summary>
    /// <value>The log entry id.</value>
    public long ID
    {
      get { return dataObject.spslognum; }
      set { dataObject.spslognum = value; }
    }

    /// <summary>
    /// Gets the unique id of the user (<see cref="User"/>).
    /// </summary>
    /// <value>The user id.</value>
    public long UserID
    {
      get { return dataObject.usernum; }
      set { dataObject.usernum = value; }
    }

    /// <summary>
    /// Gets the unique id of the register related to this log entry.
    /// </summary>
    /// <value>The register id.</value>
    public long RegisterID
    {
      get { return dataObject.registernum; }
      set { dataObject.registernum = value; }
    }

    /// <summary>
    /// Date and time the log entry occurred.
    /// </summary>
    /// <value>The log date.</value>
    public DateTime LogDate
    {
      get { return dataObject.logdate; }
      set { dataObject.logdate = value; }
    }

    /// <summary>
    /// Gets the unique identifier of the action.
    /// </summary>
    /// <value>The action id.</value>
    public long ActionID
    {
      get { return dataObject.actionnum; }
      set { dataObject.actionnum = value; }
    }

    /// <summary>
    /// Gets the unique id of the sub-action.
    /// </summary>
    /// <value>The sub-action id.</value>
    public long SubActionID
    {
      get { return dataObject.subactionnum; }
      set { dataObject.subactionnum = value; }
    }

    /// <summary>
    /// Gets the human readable message text describing the event.
    /// </summary>
    /// <value>The log message.</value>
    public string MessageText
    {
      get { return dataObject.messagetext; }
      set { dataObject.messagetext = value; }
    }

    /// <summary>
    /// Gets the severity flag. 
    /// </summary>
    /// <value>The severity flag.</value>
    public long SeverityFlag
    {
      get { return dataObject.severityflag; }
      set { dataObject.severityflag = value; }
    }

    /// <summary>
    /// Gets the trace level.
    /// </summary>
    /// <value>The trace level.</value>
    public long TraceLevel
    {
      get { return dataObject.tracelvl; }
      set { dataObject.tracelvl = value; }
    }

    /// <summary>
    /// Configuration this log entry was written under.
    /// </summary>
    public long SpsConfigID
    {
      get { return dataObject.spsconfignum; }
      set { dataObject.spsconfignum = value; }
    }

    /// <summary>
    /// Gets or sets the SPS list item ID.
    /// </summary>
    /// <value>The SPS list item ID.</value>
    public long SpsListItemID
    {
      get { return dataObject.spslistitemid; }
      set { dataObject.spslistitemid = value; }
    }

    /// <summary>
    /// Gets or sets the SPS item rev.
    /// </summary>
    /// <value>The SPS item rev.</value>
    public long SpsItemRev
    {
      get { return dataObject.spsitemrev; }
      set { dataObject.spsitemrev = value; }
    }

    /// <summary>
    /// Gets or sets the item ID.
    /// </summary>
    /// <value>The item ID.</value>
    public long ItemID
    {
      get { return dataObject.itemnum; }
      set { dataObject.itemnum = value; }
    }

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsLog"/> class.
    /// </summary>
    public SpsLog()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SpsLog"/> class.
    /// </summary>
    /// <param name="element">The element.</param>
    public SpsLog(Element element)
    {
      // Convert.ToInt64 maps a missing (null) property to 0, so absent IDs read as 0 and never
      // fail.
      ID = Convert.ToInt64(element.Properties[SPSLOGID]);
      UserID = Convert.ToInt64(element.Properties[USERID]);
      RegisterID = Convert.ToInt64(element.Properties[REGISTERID]);
      // A missing LogDate becomes DateTime.MinValue through Convert.ToDateTime rather than
      // throwing.
      LogDate = Convert.ToDateTime(element.Properties[LOGDATE]);
      ActionID = Convert.ToInt64(element.Properties[ACTIONID]);
      SubActionID = Convert.ToInt64(element.Properties[SUBACTIONID]);
      // The "as string" cast yields null for a missing or non-string value instead of throwing.
      MessageText = element.Properties[MESSAGETEXT] as string;
      SeverityFlag = Convert.ToInt64(element.Properties[SEVERITYFLAG]);
      TraceLevel = Convert.ToInt64(element.Properties[TRACELEVEL]);
      SpsConfigID = Convert.ToInt64(element.Properties[SPSCONFIGID]);
      SpsListItemID = Convert.ToInt64(element.Properties[SPSLISTITEMID]);
      SpsItemRev = Convert.ToInt64(element.Properties[SPSITEMREV]);
      ItemID = Convert.ToInt64(element.Properties[ITEMID]);
    }
    #endregion
    /// <summary>
    /// Property names shared by the element constructor and GetElement. Renaming one breaks reading
    /// of elements written with the old name.
    /// </summary>
    internal static readonly string SPSLOGID = "ID";
    internal static readonly string USERID = "UserID";
    internal static readonly string REGISTERID = "RegisterID";
    internal static readonly string LOGDATE = "LogDate";
    internal static readonly string ACTIONID = "ActionID";
    internal static readonly string SUBACTIONID = "SubActionID";
    internal static readonly string MESSAGETEXT = "MessageText";
    internal static readonly string SEVERITYFLAG = "SeverityFlag";
    internal static readonly string TRACELEVEL = "TraceLevel";
    internal static readonly string SPSCONFIGID = "SpsConfigID";
    internal static readonly string SPSLISTITEMID = "SpsListItemID";
    internal static readonly string SPSITEMREV = "SpsItemRev";
    internal static readonly string ITEMID = "ItemID";

    /// <summary>
    /// Writes every field under the same names the element constructor reads, wrapped in an element
    /// named "SpsLog".
    /// </summary>
    public Element GetElement()
    {
      PropertyBag propertyBag = new PropertyBag();
      propertyBag[SPSLOGID] = ID;
      propertyBag[USERID] = UserID;
      propertyBag[REGISTERID] = RegisterID;
      propertyBag[LOGDATE] = LogDate;
      propertyBag[ACTIONID] = ActionID;
      propertyBag[SUBACTIONID] = SubActionID;
      propertyBag[MESSAGETEXT] = MessageText;
      propertyBag[SEVERITYFLAG] = SeverityFlag;
      propertyBag[TRACELEVEL] = TraceLevel;
      propertyBag[SPSCONFIGID] = SpsConfigID;
      propertyBag[SPSLISTITEMID] = SpsListItemID;
      propertyBag[SPSITEMREV] = SpsItemRev;
      propertyBag[ITEMID] = ItemID;

      return new Element("SpsLog") { Properties = propertyBag };
    }
  }
}
