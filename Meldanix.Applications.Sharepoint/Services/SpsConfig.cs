/*
 * Wraps one spsctconfig row, which ties a site GUID and content type ID to a document type, a set
 * of option bits and an SpsSchedule. Boolean options are bits in Flags, AllowScheduled is a
 * separate field, and ContentTypeID lives in a private field. The five schedule values named by
 * the VirtualColumn attributes reach the schedule through private forwarding properties. The
 * Element constructor and GetElement convert the whole configuration, schedule included, to and
 * from one ConfigData element.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// Each Property string names one of the private members below; the five schedule ones forward to
  /// ScheduleValue, so touching any of them creates the schedule if it does not yet exist.
  /// </summary>
  [VirtualColumn("days", DataType.Int32, Property = "_days")]
  [VirtualColumn("months", DataType.Int32, Property = "_months")]
  [VirtualColumn("years", DataType.Int32, Property = "_years")]
  [VirtualColumn("lastrundate", DataType.DateTime, Property = "_lastrundate")]
  [VirtualColumn("scheduleflags", DataType.Int32, Property = "_schedFlags")]
  [VirtualColumn("spscontenttypeid", DataType.String, 64000, Property = "_spscontenttypeid")]
  public class SpsConfig : DataObjectContainer<spsctconfig>
  {
    #region Constants
    /// <summary>
    /// Property keys of the ConfigData element; a value survives a round trip only when the
    /// constructor and GetElement use the same key.
    /// </summary>
    private const String OPTIONID = "ID";
    private const String OPTIONSITEID = "SiteID";
    private const String OPTIONWEBID = "WebID";
    private const String OPTIONLISTID = "ListID";
    private const String OPTIONCONTENTTYPEID = "ContentID";
    private const String OPTIONDOCTYPEID = "DocTypeID";
    private const String OPTIONADDTOSEARCH = "AddToSearch";
    private const String OPTIONALLOWSCHEDULED = "AllowScheduled";
    private const String OPTIONSCHEDULETYPE = "ScheduleType";
    private const String OPTIONSCHEDULEDAYS = "ScheduleDays";
    private const String OPTIONSCHEDULEMONTHS = "ScheduleMonths";
    private const String OPTIONSCHEDULEYEARS = "ScheduleYears";
    private const String OPTIONSCHEDULELASTRUN = "ScheduledLastRunDate";
    private const String OPTIONSCHEDULEFLAGS = "ScheduleFlags";
    private const String FLAGS = "Flags";
    private const String ELEMENTCONFIGDATA = "ConfigData";
    #endregion
    #region Fields
    private SpsSchedule _schedule;
    /// <summary>
    /// Kept outside Flags, so it is written and read under its own key rather than as a bit.
    /// </summary>
    private Boolean _allowScheduled;
    private String _spscontenttypeid;
    #endregion
    #region Properties

    #region private Properties

    /// <summary>
    /// Reading or writing this forwards to ScheduleValue, creating the schedule on first use.
    /// </summary>
    private Int64 _days
    {
      get { return ScheduleValue.Days; }
      set { ScheduleValue.Days = value; }
    }
    private Int64 _months
    {
      get { return ScheduleValue.Months; }
      set { ScheduleValue.Months = value; }
    }
    private Int64 _years
    {
      get { return ScheduleValue.Years; }
      set { ScheduleValue.Years = value; }
    }
    private DateTime _lastrundate
    {
      get { return ScheduleValue.LastRunDate; }
      set { ScheduleValue.LastRunDate = value; }
    }
    private Int64 _schedFlags
    {
      get { return ScheduleValue.Flags; }
      set { ScheduleValue.Flags = value; }
    }

    #endregion
    // itemtypenum
    public Int64 DocTypeID
    {
      get { return this.dataObject.itemtypenum; }
      set { this.dataObject.itemtypenum = value; }
    }

    // spsctconfignum
    public Int64 ID
    {
      get { return this.dataObject.spsctconfignum; }
      set { this.dataObject.spsctconfignum = value; }
    }

    // spscontenttypeid
    public String ContentTypeID
    {
      get { return this._spscontenttypeid; }
      set { this._spscontenttypeid = value; }
    }

    public Int64 CtHashID
    {
      get { return this.dataObject.spscthashnum; }
      set { this.dataObject.spscthashnum = value; }
    }

    // spssiteguid
    public String SiteGuid
    {
      get { return this.dataObject.spssiteguid; }
      set { this.dataObject.spssiteguid = value; }
    }

    // flags
    public Int64 Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    #endregion

    #region Virtual Properties

    public Boolean Enabled
    {
      get { return this.getFlag(ConfigOptions.Enabled); }
      set { this.setFlag(value, ConfigOptions.Enabled); }
    }
    public Boolean RemoveSharePointFiles
    {
      get { return this.getFlag(ConfigOptions.RemoveFromSharepoint); }
      set { this.setFlag(value, ConfigOptions.RemoveFromSharepoint); }
    }
    public Boolean AddToSearch
    {
      get { return this.getFlag(ConfigOptions.AddToSearch); }
      set { this.setFlag(value, ConfigOptions.AddToSearch); }
    }
    public Boolean InteractiveArchive
    {
      get { return this.getFlag(ConfigOptions.Interactive); }
      set { this.setFlag(value, ConfigOptions.Interactive); }
    }
    public Boolean AllowAdhoc
    {
      get { return this.getFlag(ConfigOptions.AllowAdHoc); }
      set { this.setFlag(value, ConfigOptions.AllowAdHoc); }
    }
    public Boolean AllowEventDriven
    {
      get { return this.getFlag(ConfigOptions.AllowEventDriven); }
      set { this.setFlag(value, ConfigOptions.AllowEventDriven); }
    }
    public RuleOperType RuleOper
    {
      get
      {
        if (!this.getFlag(ConfigOptions.RuleOperator))
        {
          return RuleOperType.And;
        }
        else
        {
          return RuleOperType.Or;
        }
      }
      // Convert.ToBoolean on the enum is true for any member whose underlying number is non-zero,
      // so such a value sets the bit and a zero value clears it.
      set { this.setFlag(Convert.ToBoolean(value), ConfigOptions.RuleOperator); }
    }

    #endregion

    #region Schedule Properties
    public Boolean ArchiveAllRevisions
    {
      get { return this.getFlag(ConfigOptions.ArchiveAllRevisions); }
      set { this.setFlag(value, ConfigOptions.ArchiveAllRevisions); }
    }
    public Boolean AllowScheduled
    {
      get { return this._allowScheduled; }
      set { this._allowScheduled = value; }
    }
    public SpsSchedule ScheduleValue
    {
      get
      {
        // On first read the new schedule takes the current ID as its SpsConfigID; a later change
        // to ID does not update it, and a schedule assigned through the setter keeps whatever
        // SpsConfigID it already has.
        if (this._schedule == null)
        {
          this._schedule = new SpsSchedule();
          this._schedule.SpsConfigID = this.ID;
        }
        return this._schedule;
      }
      set
      {
        this._schedule = value;
      }
    }
    #endregion

    #region Constructors
    public SpsConfig()
    {
    }
    /// <summary>
    /// ID is assigned before the first ScheduleValue access, so the lazily created schedule takes
    /// the loaded ID. Missing values come through Convert as 0, false or DateTime.MinValue, and
    /// missing strings come through as null.
    /// </summary>
    public SpsConfig(Element settings)
    {
      this.SiteGuid = settings.Properties[OPTIONSITEID] as String;
      this.ContentTypeID = settings.Properties[OPTIONCONTENTTYPEID] as String;
      this.DocTypeID = Convert.ToInt64(settings.Properties[OPTIONDOCTYPEID]);
      this.ID = Convert.ToInt64(settings.Properties[OPTIONID]);
      this.AllowScheduled = Convert.ToBoolean(settings.Properties[OPTIONALLOWSCHEDULED]);
      // AddToSearch and the other option bits are restored here from Flags; the separate
      // AddToSearch key is not read.
      this.Flags = Convert.ToInt64(settings.Properties[FLAGS]);
      // The stored number is cast straight to ScheduleSpanType, so an unknown number gives an
      // unnamed enum value rather than an error.
      this.ScheduleValue.ScheduleType = (ScheduleSpanType)Convert.ToInt64(settings.Properties[OPTIONSCHEDULETYPE]);
      this.ScheduleValue.Days = Convert.ToInt64(settings.Properties[OPTIONSCHEDULEDAYS]);
      this.ScheduleValue.Months = Convert.ToInt64(settings.Properties[OPTIONSCHEDULEMONTHS]);
      this.ScheduleValue.Years = Convert.ToInt64(settings.Properties[OPTIONSCHEDULEYEARS]);
      this.ScheduleValue.Flags = Convert.ToInt64(settings.Properties[OPTIONSCHEDULEFLAGS]);
      this.ScheduleValue.LastRunDate = Convert.ToDateTime(settings.Properties[OPTIONSCHEDULELASTRUN]);
    }

    #endregion

    #region Methods

    #region DataAccess

    /// <summary>
    /// Writes one property per key into a PropertyBag and wraps it in a ConfigData element;
    /// ScheduleType is written as int, and AddToSearch is written both under its own key and inside
    /// Flags.
    /// </summary>
    public Element GetElement()
    {
      PropertyBag pb = new PropertyBag();
      pb[OPTIONSITEID] = this.SiteGuid;
      pb[OPTIONCONTENTTYPEID] = this.ContentTypeID;
      pb[OPTIONDOCTYPEID] = this.DocTypeID;
      pb[FLAGS] = this.Flags;
      pb[OPTIONALLOWSCHEDULED] = this.AllowScheduled;
      pb[OPTIONID] = this.ID;
      pb[OPTIONSCHEDULETYPE] = (int)this.ScheduleValue.ScheduleType;
      pb[OPTIONSCHEDULEDAYS] = this.ScheduleValue.Days;
      pb[OPTIONSCHEDULEMONTHS] = this.ScheduleValue.Months;
      pb[OPTIONSCHEDULEYEARS] = this.ScheduleValue.Years;
      pb[OPTIONSCHEDULELASTRUN] = this.ScheduleValue.LastRunDate;
      pb[OPTIONSCHEDULEFLAGS] = this.ScheduleValue.Flags;
      pb[OPTIONADDTOSEARCH] = this.AddToSearch;
      return new Element(ELEMENTCONFIGDATA, pb);
    }
    /// <summary>
    /// Sets or clears the option's bits and leaves the rest of Flags as it was.
    /// </summary>
    private void setFlag(Boolean value, ConfigOptions option)
    {
      if (value)
        this.Flags |= (Int64)option;
      else
        this.Flags &= ~(Int64)option;
    }
    /// <summary>
    /// True only when every bit of the option is set.
    /// </summary>
    private Boolean getFlag(ConfigOptions option)
    {
      return ((this.Flags & (Int64)option) == (Int64)option) ? true : false;
    }
    #endregion

    #endregion
  }
}
