/*
 * Wraps one spsblaqaction row and converts it to and from an Element tree. Scalar values live in
 * the wrapped data object, while ContentTypeID and BlaqProcessName live in private fields that the
 * class-level VirtualColumn attributes name. Rules, FolderInfo and SelectedMappings are child
 * collections created lazily, filled from nested elements by the Element constructor and written
 * back as nested elements by GetElement. Enabled and CreateListItem are bits packed into Flags.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
  /// <summary>
  /// Each Property string names a private field of this class, _spscontenttypeid and
  /// _blaqprocessname, which hold these two values outside the wrapped data object.
  /// </summary>
  [VirtualColumn("spscontenttypeid", DataType.String, 64000, Property = "_spscontenttypeid")]
  [VirtualColumn("blaqprocessname", DataType.Char, 255, Property = "_blaqprocessname")]
  public class SpsBlaqAction : DataObjectContainer<spsblaqaction>
  {
    #region Constants

    /// <summary>
    /// Element name and property keys; a value survives a round trip only when the Element
    /// constructor and GetElement use the same key for it.
    /// </summary>
    internal const String ELEMENTACTION = "spsblaqaction";
    internal const String KEYID = "id";
    internal const String KEYWEBID = "webid";
    internal const String KEYPROCID = "procid";
    internal const String KEYACTIONTYPE = "actiontype";
    internal const String KEYACTIONVALUE = "actionvalue";
    internal const String KEYFLAGS = "flags";
    internal const String KEYSITEGUID = "siteguid";
    internal const String KEYCTGUID = "contenttypeid";
    internal const String KEYRULES = "rules";
    internal const String KEYSELECTMAPS = "selectedmappings";
    internal const String KEYFOLDERINFO = "folder";
    internal const String KEYPROCNAME = "blaqprocessname";

    #endregion
    #region Fields

    private SpsBlaqRuleList _rules;
    private SpsColumnSearchList _selectedMappings;
    private SpsFolderInfo _folderSearch;
    private String _spscontenttypeid;
    private String _blaqprocessname;
    #endregion

    #region Properties

    #region DataBaseProperties

    // spsblaqactionnum
    public Int64 ID
    {
      get { return this.dataObject.spsblaqactionnum; }
      set { this.dataObject.spsblaqactionnum = value; }
    }

    // blaqprocessnum
    public Int64 BlaqProcessID
    {
      get { return this.dataObject.blaqprocessnum; }
      set { this.dataObject.blaqprocessnum = value; }
    }
    // spswebnum
    public Int64 SpsWebID
    {
      get { return this.dataObject.spswebnum; }
      set { this.dataObject.spswebnum = value; }
    }

    // actiontype
    public BlaqActionType ActionType
    {
      // The stored Int64 is cast straight to the enum, so a stored number with no matching member
      // still yields a value without error.
      get { return (BlaqActionType) this.dataObject.actiontype; }
      set { this.dataObject.actiontype = (Int64) value; }
    }

    // actionguidvalue
    public String ActionValue
    {
      get { return this.dataObject.actionguidvalue; }
      set { this.dataObject.actionguidvalue = value; }
    }

    // flags
    public Int64 Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    // spssiteguid
    public String SiteGuid
    {
      get { return this.dataObject.spssiteguid; }
      set { this.dataObject.spssiteguid = value; }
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

    // folder
    public SpsFolderInfo FolderInfo
    {
      get
      {
        // Created on first read, so this getter never returns null; assigning null makes the next
        // read create a fresh empty instance.
        if (this._folderSearch == null)
        {
          this._folderSearch = new SpsFolderInfo();
        }
        return this._folderSearch;
      }
      set { this._folderSearch = value; }
    }

    // rules
    public SpsBlaqRuleList Rules
    {
      get
      {
        // Same lazy creation as FolderInfo, so reads never return null.
        if (this._rules == null)
        {
          this._rules = new SpsBlaqRuleList();
        }
        return this._rules;
      }
      set { this._rules = value; }
    }

    // selectedmappings
    public SpsColumnSearchList SelectedMappings
    {
      get
      {
        // Same lazy creation as FolderInfo, so reads never return null.
        if (this._selectedMappings == null)
        {
          this._selectedMappings = new SpsColumnSearchList();
        }
        return this._selectedMappings;
      }
      set { this._selectedMappings = value; }
    }

    #endregion DataBaseProperties

    #region VirtualProperties

    /// <summary>
    /// Reads and writes one option bit of Flags; the other bits are kept.
    /// </summary>
    public Boolean Enabled
    {
      get { return this.getFlag(BlaqActionOptions.Enabled); }
      set { this.setFlag(value, BlaqActionOptions.Enabled); }
    }

    public Boolean CreateListItem
    {
      get { return this.getFlag(BlaqActionOptions.CreateListItem); }
      set { this.setFlag(value, BlaqActionOptions.CreateListItem); }
    }
    
    public String BlaqProcessName
    {
      get { return this._blaqprocessname; }
      set { this._blaqprocessname = value; }
    }

    #endregion
    #endregion

    #region Constructors

    public SpsBlaqAction()
    {
    }

    /// <summary>
    /// Convert.ToInt64 turns a null property value into 0 and the as casts turn a missing or
    /// non-string value into null; the explicit casts to ElementList and Element throw if a value
    /// has another type.
    /// </summary>
    public SpsBlaqAction(Element element)
    {
      this.ID = Convert.ToInt64(element.Properties[KEYID]);
      this.SpsWebID = Convert.ToInt64(element.Properties[KEYWEBID]);
      this.SiteGuid = element.Properties[KEYSITEGUID] as String;
      this.ContentTypeID = element.Properties[KEYCTGUID] as String;
      this.BlaqProcessID = Convert.ToInt64(element.Properties[KEYPROCID]);
      this.ActionType = (BlaqActionType) Convert.ToInt64(element.Properties[KEYACTIONTYPE]);
      this.ActionValue = element.Properties[KEYACTIONVALUE] as String;
      this.Flags = Convert.ToInt64(element.Properties[KEYFLAGS]);
      // A null rule list yields an empty SpsBlaqRuleList, since that constructor skips null.
      this.Rules = new SpsBlaqRuleList((ElementList) element.Properties[KEYRULES]);
      this.FolderInfo = new SpsFolderInfo((Element)element.Properties[KEYFOLDERINFO]);
      this.SelectedMappings = new SpsColumnSearchList((ElementList) element.Properties[KEYSELECTMAPS]);
    }

    #endregion

    #region Methods

    #region DataAccess

    /// <summary>
    /// Builds an element named by ELEMENTACTION with one property per value, nesting the child
    /// collections as their own elements; ActionType is stored as Int64 so the Element constructor
    /// can convert it back.
    /// </summary>
    public Object GetElement()
    {
      Element el = new Element(ELEMENTACTION);
      el.Properties.Add(KEYID, ID);
      el.Properties.Add(KEYSITEGUID, SiteGuid);
      el.Properties.Add(KEYCTGUID, this.ContentTypeID);
      el.Properties.Add(KEYWEBID, SpsWebID);
      el.Properties.Add(KEYPROCID, BlaqProcessID);
      el.Properties.Add(KEYACTIONTYPE, (Int64) this.ActionType);
      el.Properties.Add(KEYACTIONVALUE, ActionValue);
      el.Properties.Add(KEYFLAGS, Flags);
      el.Properties.Add(KEYRULES, Rules.GetElementList());
      el.Properties.Add(KEYFOLDERINFO, FolderInfo.GetElement());
      el.Properties.Add(KEYSELECTMAPS, this.SelectedMappings.GetElementList());
      el.Properties.Add(KEYPROCNAME, this.BlaqProcessName);
      return el;
    }
    /// <summary>
    /// Sets or clears the option's bits and leaves all other bits as they were; for example, with
    /// Flags 0, setting Enabled leaves Flags equal to the Enabled value.
    /// </summary>
    private void setFlag(Boolean value, BlaqActionOptions option)
    {
      if (value)
        this.Flags |= (Int64) option;
      else
        this.Flags &= ~(Int64) option;
    }
    /// <summary>
    /// True only when every bit of the option is set, so an option value with several bits counts
    /// as set only if all of them are.
    /// </summary>
    private Boolean getFlag(BlaqActionOptions option)
    {
      return ((this.Flags & (Int64) option) == (Int64) option) ? true : false;
    }
    #endregion

    #endregion
  }
}
