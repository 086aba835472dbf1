using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the section text data object and its associated description value
    /// </summary>
  [VirtualColumn("agendatextdesc", Meldanix.Data.DataType.String, 100, Property = "_description")]
  public class SectionText : DataObjectContainer<amsectiontext>, ICloneable
  {
    /// <summary>
    /// Filled only by the two-argument constructor or the Description setter; the VirtualColumn
    /// attribute maps the agendatextdesc column onto this field.
    /// </summary>
    private string _description;

    /// <summary>
    /// Default Constructor  All fields in this class should be Nullable data types.  The regular DataObject constructor instantiates all non-nullable data type fields as empty strings (""), and because
    /// null values are not allowed in these fields instantiating them as "" causes problems when running procedures.
    /// (Procedure's will look for a value, not a "" and cause errors).
    /// </summary>
    public SectionText()
    {

    }

    /// <summary>
    /// This constructor takes in a Section Text data object
    /// </summary>
    /// <param name="sectionTextDataObject">The section text data object</param>
    public SectionText(amsectiontext sectionTextDataObject)
    {
      // The given data object is used as is, so changes made through this wrapper are seen by
      // every other holder of the same instance.
      this.dataObject = sectionTextDataObject;
    }

    /// <summary>
    /// This constructor takes in a Section Text data object and its associated agenda text type data object
    /// </summary>
    /// <param name="sectionTextDataObject">The section text data object</param>
    /// <param name="agendaTextTypeDataObject">The agenda text type data object</param>
    public SectionText(amsectiontext sectionTextDataObject, amagendatexttype agendaTextTypeDataObject)
    {
      // The section text row and its text type row are passed in separately; only the description
      // is taken from the type row.
      this.dataObject = sectionTextDataObject;
      // A null agendaTextTypeDataObject throws here, so callers must pass a loaded type row with
      // this overload.
      _description = agendaTextTypeDataObject.agendatextdesc;
    }

    #region Public Properties

    /// <summary>
    /// Get/Set the section ID
    /// </summary>
    public long ID
    {
      get
      {
        return this.dataObject.sectiontextnum;
      }
      set
      {
        this.dataObject.sectiontextnum = value;
      }
    }

    /// <summary>
    /// Gets/Sets the agendasectionnum, which is the id of the section to which this piece of section text belongs.
    /// </summary>
    public long AgendaSectionID
    {
      get { return this.dataObject.agendasectionnum; }
      set { this.dataObject.agendasectionnum = value; }
    }

    /// <summary>
    /// Gets/Sets the texttypenum, which is the id of the AgendaTextType of this text.
    /// </summary>
    public long TextTypeID
    {
      get { return this.dataObject.texttypenum; }
      set { this.dataObject.texttypenum = value; }
    }

    /// <summary>
    /// Gets/Sets the flags, which is a bit field of flags.  For more information see
    /// Meldanix.Applications.AgendaMinutes.Common.SectionTextFlags
    /// </summary>
    public long Flags
    {
      get { return this.dataObject.flags; }
      set { this.dataObject.flags = value; }
    }

    /// <summary>
    /// Gets/Sets the sequence of the section text within its section.
    /// </summary>
    public long Sequence
    {
      get { return this.dataObject.seqnum; }
      set { this.dataObject.seqnum = value; }
    }

    /// <summary>
    /// Gets/Sets the actual text value.
    /// </summary>
    public string Text
    {
      get { return this.dataObject.sectiontext; }
      set { this.dataObject.sectiontext = value; }
    }

    /// <summary>
    /// The description of the associated agenda text type
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    #endregion

    /// <summary>
    /// Method returns an element representation of this object
    /// </summary>
    /// <returns>An Element (KeyWorks framework construct for name/value pairs).</returns>
    public Element ToElement()
    {
      Element sectionTextElement = new Element("SectionText");

      // Keys use the schema column names so the client can read them the same way it reads raw
      // rows.
      sectionTextElement.Properties.Add(amsectiontext.Columns.SECTIONTEXTNUM, this.dataObject.sectiontextnum);
      sectionTextElement.Properties.Add(amsectiontext.Columns.AGENDASECTIONNUM, this.dataObject.agendasectionnum);
      sectionTextElement.Properties.Add(amsectiontext.Columns.SECTIONTEXT, this.dataObject.sectiontext);
      sectionTextElement.Properties.Add(amsectiontext.Columns.TEXTTYPENUM, this.dataObject.texttypenum);
      sectionTextElement.Properties.Add(amsectiontext.Columns.SEQNUM, this.dataObject.seqnum);
      sectionTextElement.Properties.Add(amsectiontext.Columns.FLAGS, this.dataObject.flags);
      // The description has no column of its own in amsectiontext, so it is written under a dotted
      // key naming the text type column it comes from.
      sectionTextElement.Properties.Add("texttypenum.agendatextdesc", this._description);

      return sectionTextElement;
    }

    /// <summary>
    /// Interface method implementation
    /// </summary>
    /// <returns>A cloned copy of the object</returns>
    public object Clone()
    {
      // MemberwiseClone copies only references, so the data object is cloned on the next line;
      // otherwise the copy and the original would share and overwrite the same row values.
      SectionText sectionText = (SectionText)MemberwiseClone();
      // The description string needs no copy because strings are immutable.
      sectionText.dataObject = (amsectiontext)this.dataObject.Clone();
      return sectionText;
    }

    #region Public Static Methods
    /// <summary>
    /// Converts an Element (KeyWorks framework construct for name/value pairs) to a Text
    /// </summary>
    /// <param name="sectionTextElm">The element to convert</param>
    /// <returns>The section text</returns>
    public static SectionText FromElement(Element sectionTextElm)
    {
      // The parameterless constructor leaves the data object as the base class creates it; every
      // field below is then set from the element.
      SectionText sText = new SectionText();
      // Convert.ToInt64 returns 0 for a null value and throws for text that is not a number, so a
      // missing ID key gives 0 rather than an error.
      sText.ID = Convert.ToInt64(sectionTextElm[amsectiontext.Columns.SECTIONTEXTNUM]);

      sText.AgendaSectionID = Convert.ToInt64(sectionTextElm[amsectiontext.Columns.AGENDASECTIONNUM]);
      // ToString on a missing or null entry throws, so the element must carry the text key even
      // when the text is empty.
      sText.Text = sectionTextElm[amsectiontext.Columns.SECTIONTEXT].ToString();
      sText.TextTypeID = Convert.ToInt64(sectionTextElm[amsectiontext.Columns.TEXTTYPENUM]);
      sText.Sequence = Convert.ToInt64(sectionTextElm[amsectiontext.Columns.SEQNUM]);
      sText.Flags = Convert.ToInt64(sectionTextElm[amsectiontext.Columns.FLAGS]);
      // Reads the same dotted key that ToElement writes for the description.
      sText.Description = sectionTextElm["texttypenum.agendatextdesc"].ToString();
      return sText;
    }

    /// <summary>
    /// Returns a SectionTextList for the specified section ID
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="sectionID">Section ID</param>
    public static SectionTextList GetTextListBySectionID(Session session, long sectionID)
    {
      // A new data access object is built for each call, bound to the caller's session.
      MinutesDataAccess myData = new MinutesDataAccess(session);
      return myData.GetSectionTextListBySectionID(sectionID);
    }

    /// <summary>
    /// Returns a SectionTextList for the specified outline ID
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="outlineID">Outline ID</param>
    public static SectionTextList GetTextListByOutlineID(Session session, long outlineID)
    {
      MinutesDataAccess myData = new MinutesDataAccess(session);
      return myData.GetSectionTextListByOutlineID(outlineID);
    }

    /// <summary>
    /// Returns section text for the specified meeting and outline type.
    /// </summary>
    /// <param name="session">Current Session</param>
    /// <param name="meetingID">Meeting ID</param>
    /// <param name="outlineType">Outline Type</param>
    /// <returns>The section text list</returns>
    public static SectionTextList GetSectionTextListByMeetingIdAndOutlineType(Session session, long meetingID, OutlineType outlineType)
    {
      // Uses DataAccess rather than MinutesDataAccess, unlike the other lookups in this class.
      DataAccess access = new DataAccess(session);
      return access.GetSectionTextListByMeetingIdAndOutlineType(meetingID, outlineType);
    }

    /// <summary>
    /// This method adds a new section text.  Returns the ID of the newly created section text.
    /// </summary>
        
    /// <param name="sectionText">The section text to add</param>
    /// <returns>The id of the newly added section text</returns>
    public static long Add(Session session, SectionText sectionText)
    {

      // The returned value is the new section text's ID as produced by the data layer.
      MinutesDataAccess myData = new MinutesDataAccess(session);
      return myData.AddSectionText(sectionText);
    }

    /// <summary>
    /// This method deletes a section text by ID.
    /// </summary>
        
    /// <param name="sectionID">The section id</param>
        public static void DeleteBySectionID(Session session, long sectionID)
        {
            // Despite the parameter name, the value is passed straight to DeleteSectionText; which
            // rows it removes is decided there.
            MinutesDataAccess myData = new MinutesDataAccess(session);
            myData.DeleteSectionText(sectionID);
        }

    #endregion

  }
}
