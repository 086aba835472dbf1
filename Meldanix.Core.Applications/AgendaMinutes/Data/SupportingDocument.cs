using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the supporting documents
    /// </summary>
  [VirtualColumn("itemname", Meldanix.Data.DataType.String, 255, Property = "_name")]
  public class SupportingDocument : DataObjectContainer<amagendaitemxid>, ICloneable
  {
    #region PrivateMembers

    /// <summary>
    /// Starts as an empty string, so Name is never null unless it is set to null.
    /// </summary>
    private string _name = String.Empty;
    #endregion
    #region Public Constructors
    /// <summary>
    /// Default Constructor.  All fields in this class should be Nullable data types.  The regular DataObject constructor instantiates all non-nullable data type fields as empty strings (""), and because
    /// null values are not allowed in these fields instantiating them as "" causes problems when running procedures.
    /// (Procedure's will look for a value, not a "" and cause errors).
    /// </summary>
    public SupportingDocument() { }

    /// <summary>
    /// This constructor takes in a supporting document data object
    /// </summary>
    /// <param name="supportingDocumentDataObject">The supporting document data object</param>
    public SupportingDocument(amagendaitemxid supportingDocumentDataObject)
    {
      // Name stays empty with this overload, since the name lives in the item data row.
      this.dataObject = supportingDocumentDataObject;
    }

    /// <summary>
    /// This constructor takes in a supporting document data object and an item data data object
    /// </summary>
    /// <param name="supportingDocumentDataObject">The supporting document data object</param>
    /// <param name="itemDataDataObject">The item data data object</param>
    public SupportingDocument(amagendaitemxid supportingDocumentDataObject, itemdata itemDataDataObject)
    {
      // The item data row is used only for its name and is not kept.
      this.dataObject = supportingDocumentDataObject;
      // pull in the name from the item data because we need to display it some places
      this.Name = itemDataDataObject.itemname;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// the agenda item id
    /// </summary>
    public long AgendaItemId
    {
      get
      {
        return this.dataObject.agendaitemnum;
      }
      set
      {
        this.dataObject.agendaitemnum = value;
      }
    }

    /// <summary>
    /// The document id
    /// </summary>
    public long DocumentId
    {
      get
      {
        return this.dataObject.itemnum;
      }
      set
      {
        this.dataObject.itemnum = value;
      }
    }

    /// <summary>
    /// The name of the item
    /// </summary>
    /// <remarks>
    /// Not stored directly in the database, must be set
    /// </remarks>
    public string Name
    {
      get
      {
        return this._name;
      }
      set
      {
        this._name = value;
      }
    }

    /// <summary>
    /// The order of display in the supporting documents list
    /// </summary>
    public long SequenceNumber
    {
      get
      {
        return this.dataObject.seqnum;
      }
      set
      {
        this.dataObject.seqnum = value;
      }
    }

    /// <summary>
    /// Flags
    /// </summary>
    public long Flags
    {
      get
      {
        return this.dataObject.flags;
      }
      set
      {
        this.dataObject.flags = value;
      }
    }

    /// <summary>
    /// Is this supporting document attached as an agenda packet
    /// </summary>
    public bool IsAgendaItemPacket
    {
      // Compares the raw type value, so it agrees with AgendaItemDocumentType below.
      get
      {
        return this.AgendaItemDocumentTypeID == (long)AgendaItemDocumentType.AgendaItemPacket;
      }
    }

    /// <summary>
    /// Is confidential
    /// </summary>
    public bool IsConfidential
    {
      get
      {
        // Reads one bit from Flags; other bits are ignored.
        return FlagUtility.IsFlagSet(this.Flags, SupportingDocumentFlags.Confidential);
      }
    }

    /// <summary>
    /// Get/set the agenda item document type value
    /// </summary>
    public long AgendaItemDocumentTypeID
    {
      get { return this.dataObject.aidoctypeenum; }
      set { this.dataObject.aidoctypeenum = value; }
    }


    /// <summary>
    /// Gets the agenda item document type
    /// </summary>
    public AgendaItemDocumentType AgendaItemDocumentType
    {
      get
      {
        // Every value other than the packet type reads as NA, so other stored type values are not
        // told apart by this property.
        if (this.AgendaItemDocumentTypeID == Convert.ToInt64(AgendaItemDocumentType.AgendaItemPacket))
        {
          return AgendaItemDocumentType.AgendaItemPacket;
        }
        else
        {
          return AgendaItemDocumentType.NA;
        }
      }
    }

    #endregion

    #region ICloneable Members
    /// <summary>
    /// Interface method implementation
    /// </summary>
    /// <returns>A cloned copy of the object</returns>
    public object Clone()
    {
      // MemberwiseClone copies references only, so the data object is cloned next to keep the copy
      // independent; the name string needs no copy.
      SupportingDocument document = (SupportingDocument)MemberwiseClone();
      document.dataObject = (amagendaitemxid)this.dataObject.Clone();
      return document;
    }

    #endregion

    /// <summary>
    /// Adds the supporting documents for a specific item
    /// </summary>
      /// <param name="session">the current session</param>
      /// <param name="document">supporting document id</param>
      public static void Add(Session session, SupportingDocument document)
      {
          MinutesDataAccess myData = new MinutesDataAccess(session);
          // The document's item and document IDs, sequence and flags are written as set on the
          // object.
          myData.AddItemDocument(document);
      }

    /// <summary>
    /// This method deletes the supporting documents by item ID
    /// </summary>
    /// <param name="itemID">The item id</param>
      public static void DeleteByItemID(Session session, long itemID)
    {
      MinutesDataAccess myData = new MinutesDataAccess(session);
      // Removes the documents attached to the given item.
      myData.DeleteDocuments(itemID);
    }

    /// <summary>
    /// This method deletes a supporting document from an item
    /// </summary>
    /// <param name="itemID">The item id</param>
    /// <param name="documentId">The document id</param>
    public static void DeleteDocument(Session session, long itemID, long documentId)
    {
      MinutesDataAccess myData = new MinutesDataAccess(session);
      // Removes one attachment, identified by both the item and the document.
      myData.DeleteDocument(itemID, documentId);
    }

    /// <summary>
    /// Updates an item attachment's sequence number.
    /// </summary>
    /// <param name="session">Session</param>
    /// <param name="agendaItemId">Agenda item ID</param>
    /// <param name="attachmentId">Attachment ID</param>
    /// <param name="newSequenceNumber">New sequence number</param>
    public static void UpdateAttachedDocumentSequence(Session session, long agendaItemId, long attachmentId, long newSequenceNumber)
    {
        MinutesDataAccess myData = new MinutesDataAccess(session);
        // Only the sequence is changed; re-numbering other attachments on the item is left to the
        // data layer.
        myData.UpdateItemAttachmentSequence(agendaItemId, attachmentId, newSequenceNumber);
    }
  }
}
