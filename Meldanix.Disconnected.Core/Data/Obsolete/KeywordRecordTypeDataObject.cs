using System;
using System.ComponentModel;
using System.Linq;

using System.Data.Linq.Mapping;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.DataObjects;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Disconnected.Core.Data.Obsolete
{
  /// <summary>
  /// Wraps the <see cref="KeywordRecordTypeObject"/>,
  /// adding implementations for additional methods.
  /// </summary>
  [Table(Name = "KeywordRecordType")]
  [Index("DocumentTypeID")]
  [DisplayName("Keyword Record Type")]
  [TypeConverter(typeof(KeywordRecordTypeConverter))]
  public sealed class KeywordRecordTypeDataObject : GenericDisconnectedObject<KeywordRecordTypeDataObject>,
    IWithLocalID, ICacheable,
    IDataObject
  {
    /// <summary>
    ///     Gets or sets the keyword record type's id.
    /// </summary>
    /// <value>The toplevel keyset ID.</value>
    [Column(DbType = "bigint NOT NULL DEFAULT '0'",
            IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
    [Category("KeywordRecordType Information")]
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
    /// Gets or sets the keyword record type's
    /// associated keyword storage type.
    /// </summary>
    /// <value>The keyword storage type.</value>
    [Column]
    [Category("KeywordRecordType Information")]
    public KeywordStorageType RecordType
    {
      get
      {
        return GetValue<KeywordStorageType>( "RecordType" );
      }
      set
      {
        SetValue( "RecordType", value );
      }
    }

    /// <summary>
    /// Gets or sets the id of the keyword record type's
    /// associated document type.
    /// </summary>
    /// <value>The document type ID.</value>
    [Column(DbType = "bigint NOT NULL",
            IsPrimaryKey = true)]
    [Category("KeywordRecordType Information")]
    public long DocumentTypeID
    {
      // This is the second primary key column alongside LocalID. A record type is identified by
      // the pair, so the same LocalID can occur under several document types.
      get
      {
        return GetValue<long>( "DocumentTypeID" );
      }
      set
      {
        SetValue( "DocumentTypeID", value );
      }
    }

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
        SetTimestamp( value );
      }
    }

      /// <summary>
      /// Gets a collection of <see cref="KeywordTypeDataObject"/> that pertain
      /// to this <see cref="KeywordRecordTypeDataObject"/>.
      /// </summary>
      /// <value>The keyword types.</value>
      [Category("KeywordRecordType Information")]
      internal KeywordTypeList KeywordTypes
      {
          get
          {
              // Link rows are filtered on both key columns. Filtering on LocalID alone would also
              // pull in keyword types from other document types that share this LocalID.
              var query = from ktXkrt in OnBaseDataContext.GetCollection<KeywordTypeKeywordRecordTypeDataObject>().Where(ktXkrt => ktXkrt.KeywordRecordTypeID == LocalID).Where(ktXkrt => ktXkrt.DocumentTypeID == DocumentTypeID)
                          from keywordType in OnBaseDataContext.GetCollection<KeywordTypeDataObject>()
                          where keywordType.LocalID == ktXkrt.KeywordTypeID
                          select keywordType;

              // Each read runs the query again and builds a new list. Keep the result when it is
              // needed more than once.
              var list = new KeywordTypeList();
              list.Load( new DataObjectLoader( query ) );
              return list;
          }
      }

    /// <summary>
    /// Gets the <see cref="KeywordStorageType"/>.
    /// </summary>
    /// <value>The type.</value>
    public KeywordStorageType Type
    {
      get
      {
        // Read-only alias of RecordType.
        return RecordType;
      }
    }

        public long ID
        {
            get
            {
                return LocalID;
            }
        }

    /// <summary>
    /// Copies this keyword record type into the supplied keyset.
    /// </summary>
    /// <param name="dataObject">The keyset to fill.</param>
    public void LoadDataObject( Meldanix.Data.DataObject dataObject )
    {
      keywordset keyset = dataObject as keywordset;
      // A null argument, or anything other than a keywordset, ends here with an exception before
      // any field is written.
      if ( keyset == null )
      {
        throw new Exception( );
      }

      // The keyset number comes from LocalID; DocumentTypeID is not carried over.
      keyset.keysettablenum = ID;
      // This object has no name of its own, so any name already on the keyset is overwritten.
      keyset.keysetname = string.Empty;
      // The enum is stored as its underlying numeric value.
      keyset.iskeytypegroup = (long)RecordType;
    }
    }
}
