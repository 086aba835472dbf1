using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Common;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.DataObjects;
using Meldanix.Data.Legacy;


namespace Meldanix.Disconnected.Core.Data.Obsolete
{
	/// <summary>
	/// Wraps the <see cref="DocumentTypeObject"/>,
	/// adding implementations for additional methods.
	/// </summary>
	[Table(Name = "DocumentType")]
	[Index("GroupID")]
	[DisplayName("Document Type")]
	[TypeConverter(typeof(DocumentTypeConverter))]
	public sealed class DocumentTypeDataObject : GenericDisconnectedObject<DocumentTypeDataObject>,
		IWithLocalID, ICacheable,
    Meldanix.Common.Core.Data.IDocumentTypeDataObject
  {
    /// <summary>
    /// Keep this equal to the nvarchar(66) width of the Name column; the Name setter checks values
    /// against it before storing.
    /// </summary>
    internal const int NAMEMAXLEN = 66;
    /// <summary>
    /// Keep this equal to the nvarchar(150) width of the AutoNameString column; the AutoNameString
    /// setter checks values against it.
    /// </summary>
    internal const int AUTONAMEMAXLEN = 150;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentTypeDataObject"/>
    /// </summary>
    public DocumentTypeDataObject( )
    { }

    /// <summary>
    ///     Gets or sets the document type's id.
    /// </summary>
    /// <value>The local ID.</value>
    [Column(DbType = "bigint NOT NULL DEFAULT '0'",
            IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public long LocalID
    {
      get
      {
        return GetValue<long>( "LocalID" );
      }
      set
      {
        SetValue( "LocalID", value );
      }
    }

    /// <summary>
    ///     Gets or sets the name of the document type.
    /// </summary>
    /// <value>The name.</value>
    [Column(DbType = "nvarchar(66) NOT NULL",
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    [Browsable(true)]
    public override string Name
    {
      get
      {
        return GetValue<string>( "Name" );
      }
      set
      {
        // The length check runs before SetValue, so a value the guard rejects never reaches the
        // stored name.
        Guard.IsStringLengthUnderMaximum( value, NAMEMAXLEN );

        SetValue( "Name", value );
      }
    }

    /// <summary>
    /// Gets or sets the document type icon's id.
    /// </summary>
    /// <value>The icon ID.</value>
    [Column(DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never)]
    [Resolve(typeof(DocumentDataObject))]
    [Category("DocumentType Information")]
    public long IconID
    {
      get
      {
        return GetValue<long>( "IconID" );
      }
      set
      {
        SetValue( "IconID", value );
      }
    }

    /// <summary>
    /// Gets or sets the remote document type icon's id.
    /// </summary>
    /// <value>The remote icon ID.</value>
    [Column(DbType = "bigint not null default '0'")]
    [Category("DocumentType Information")]
    public long RemoteIconID
    {
      // This column sets no UpdateCheck, so LINQ to SQL applies its default of Always. Unlike
      // IconID, it takes part in the conflict check on update.
      get
      {
        return GetValue<long>( "RemoteIconID" );
      }

      set
      {
        SetValue( "RemoteIconID", value );
      }
    }

    /// <summary>
    /// Gets or sets the id of the document type's associated document type group.
    /// </summary>
    /// <value>The group ID.</value>
    [Column(DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public long GroupID
    {
      get
      {
        return GetValue<long>( "GroupID" );
      }
      set
      {
        SetValue( "GroupID", value );
      }
    }


    /// <summary>
    /// Gets or sets the MIKG auto expansion status.
    /// </summary>
    /// <value>The MIKG auto expansion status.</value>
    [Column]
    [Category("DocumentType Information")]
    public bool AutoExpandMIKG
    {
      get
      {
        return GetValue<bool>( "AutoExpandMIKG" );
      }
      set
      {
        SetValue( "AutoExpandMIKG", value );
      }
    }


    /// <summary>
    /// Gets or sets the require all MIKG keywords status.
    /// </summary>
    /// <value>The require all MIKG keywords status.</value>
    [Column(DbType = "bit not null default '0'")]
    [Category("DocumentType Information")]
    public bool RequireAllMultiInstanceKeywordGroupKeywords
    {
      get
      {
        // The explicit false default matches the column's default '0' and is used when no value
        // has been stored.
        return GetValue<bool>( "RequireAllMultiInstanceKeywordGroupKeywords", false );
      }
      set
      {
        SetValue( "RequireAllMultiInstanceKeywordGroupKeywords", value );
      }
    }


    /// <summary>
    /// Gets or sets the autofill keyset.
    /// </summary>
    /// <value>The autofill keyset.</value>
    [Column]
    [Category("DocumentType Information")]
    public long AutofillKeysetID
    {
      get
      {
        return GetValue<long>( "AutofillKeysetID" );
      }
      set
      {
        SetValue( "AutofillKeysetID", value );
      }
    }



    /// <summary>
    /// Gets or sets the auto name string.
    /// </summary>
    /// <value>The auto name string.</value>
    [Column(DbType = "nvarchar(150) NOT NULL",
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    [Browsable(true)]
    public string AutoNameString
    {
      get
      {
        return GetValue<string>( "AutoNameString" );
      }
      set
      {
        // The length check runs before SetValue, so a value the guard rejects never reaches the
        // stored string.
        Guard.IsStringLengthUnderMaximum( value, AUTONAMEMAXLEN );

        SetValue( "AutoNameString", value );
      }
    }


    /// <summary>
    /// Determines if this document type supports revisioning.
    /// </summary>
    /// <value>true, if it supports revisioning.</value>
    [Column(DbType = "bit NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public bool IsRevisable
    {
      get
      {
        return GetValue<bool>( "IsRevisable" );
      }
      set
      {
        SetValue( "IsRevisable", value );
      }
    }

    /// <summary>
    /// Determines if this document type supports renditioning.
    /// </summary>
    /// <value>true, if it supports renditioning.</value>
    [Column(DbType = "bit NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public bool IsRenditionable
    {
      get
      {
        return GetValue<bool>( "IsRenditionable" );
      }
      set
      {
        SetValue( "IsRenditionable", value );
      }
    }

    /// <summary>
    /// Gets or sets the revision flags.
    /// </summary>
    /// <value>The revision flags.</value>
    [Column(DbType = "bigint",
            UpdateCheck = UpdateCheck.WhenChanged)]
    [Category("DocumentType Information")]
    public long RevisionFlags
    {
      get
      {
        // UpdateCheck.WhenChanged means this column joins the update conflict check only when its
        // value has been modified.
        return GetValue<long>( "RevisionFlags" );
      }
      set
      {
        SetValue( "RevisionFlags", value );
      }
    }


    /// <summary>
    /// Gets or sets the UI flags.
    /// </summary>
    /// <value>The UI flags.</value>
    [Column(DbType = "bigint",
            UpdateCheck = UpdateCheck.WhenChanged)]
    [Category("DocumentType Information")]
    public long UIFlags
    {
      get
      {
        return GetValue<long>( "UIFlags" );
      }
      set
      {
        SetValue( "UIFlags", value );
      }
    }


    /// <summary>
    /// Determines if this document type will prompt to create a revision.
    /// </summary>
    /// <value>true, if it will prpmpt to create a revision.</value>
    [Column(DbType = "bit NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public bool PromptToCreateRevision
    {
      get
      {
        return GetValue<bool>( "PromptToCreateRevision" );
      }
      set
      {
        SetValue( "PromptToCreateRevision", value );
      }
    }

    /// <summary>
    /// Determines if this document type can force
    /// modifying the original.
    /// </summary>
    /// <value>true, if it can force modifying the original.</value>
    [Column(DbType = "bit NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
    [Category("DocumentType Information")]
    public bool CanModifyOriginal
    {
      get
      {
        return GetValue<bool>( "CanModifyOriginal" );
      }
      set
      {
        SetValue( "CanModifyOriginal", value );
      }
    }

    /// <summary>
    /// The rowversion column is the version member for optimistic concurrency. AutoSync.Always
    /// reloads it after every insert and update, so the next update compares against the current
    /// value.
    /// </summary>
    [Column(Name = "Timestamp",
            AutoSync = AutoSync.Always,
            DbType = "rowversion NOT NULL",
            CanBeNull = false,
            IsDbGenerated = true,
            IsVersion = true,
            UpdateCheck = UpdateCheck.Always)]
    [Browsable(false)]
    protected override System.Data.Linq.Binary Timestamp
    {
      get
      {
        return GetTimestamp();
      }
      set
      {
        SetTimestamp(value);
      }
    }

    /// <summary>
    /// Gets a collection of <see cref="KeywordTypeDataObject"/> that pertain
    /// to this <see cref="DocumentTypeDataObject"/>.
    /// </summary>
    /// <value>The keyword types.</value>
    [Category("DocumentType Information")]
    public IEnumerable<KeywordTypeDataObject> KeywordTypes
    {
      get
      {
        // This joins through the DocumentTypeKeywordType link rows. The query is deferred and runs
        // again on each enumeration. A keyword type linked twice is returned twice, and a link row
        // with no matching keyword type yields nothing.
        return from dtkt in OnBaseDataContext.GetCollection<DocumentTypeKeywordType>()
               where dtkt.DocumentTypeID == LocalID
               from kt in OnBaseDataContext.GetCollection<KeywordTypeDataObject>()
               where kt.LocalID == dtkt.KeywordTypeID
               select kt;
      }
    }

    /// <summary>
    /// Gets  the file type <see cref="FileTypeDataObject"/> tha
    /// pertains to this <see cref="DocumentTypeDataObject"/>.
    /// </summary>
    /// <value>The file type.</value>
    [Category("DocumentType Information")]
    public FileTypeDataObject FileType
    {
      get
      {
        // First() throws when no link row for this document type resolves to a file type. When
        // several resolve, the first in collection order wins.
        return ( from dtkt in OnBaseDataContext.GetCollection<DocumentTypeFileType>( )
                 where dtkt.DocumentTypeID == LocalID
                 from ft in OnBaseDataContext.GetCollection<FileTypeDataObject>( )
                 where ft.LocalID == dtkt.FileTypeID
                 select ft ).First( );
      }
    }

    /// <summary>
    /// Gets the whitelisted file types <see cref="FileTypeDataObject"/> that pertain
    /// to this <see cref="DocumentTypeDataObject"/>.
    /// </summary>
    /// <value>The whitelisted file types.</value>
    [Category( "DocumentType Information" )]
    public IEnumerable<long> WhitelistedFileTypes
    {
      get
      {
        // Only the whitelisted file type ids are returned, not file type objects. The query is
        // deferred and reruns on each enumeration.
        return from whiteListedFileType in OnBaseDataContext.GetCollection<Meldanix.Disconnected.Core.DataObjects.FileTypeWhitelistObject>()
               where whiteListedFileType.DocumentTypeID == LocalID
               select whiteListedFileType.WhitelistedFileTypeId;
      }
    }

    /// <summary>
    /// Reads and writes go through LocalID, so itemtypenum and the primary key are always the same
    /// value.
    /// </summary>
    long Meldanix.Common.Core.Data.IDocumentTypeDataObject.itemtypenum
    {
      get
      {
        return LocalID;
      }
      set
      {
        LocalID = value;
      }
    }

    string Meldanix.Common.Core.Data.IDocumentTypeDataObject.itemtypename
    {
      get
      {
        return Name;
      }
      set
      {
        // Setting through the interface still goes through Name, so the NAMEMAXLEN check applies
        // here too.
        Name = value;
      }
    }

    long Meldanix.Common.Core.Data.IDocumentTypeDataObject.itemtypegroupnum
    {
      get
      {
        return GroupID;
      }
      set
      {
        // Writes go through GroupID, which is the indexed column named on the class.
        GroupID = value;
      }
    }

        /// <summary>
        /// Read-only alias of LocalID; there is no separate column behind it.
        /// </summary>
        public long ID
        {
            get
            {
                return LocalID;
            }
        }
    }
}
