/*
 * Maps a row linking a keyword type, a keyword record type and a document type. Each column is
 * read and written through the generic disconnected object's named value store, and a database row
 * version guards updates. LoadDataObject copies two of the three keys onto a
 * FenteLor.keysetxkeytype instance.
 */
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core {
  [Table(Name = "KeywordTypeKeywordRecordType"), DisplayName("Keyword Type / Keyword Record Type Relation")]
  [TypeConverter(typeof(KeywordTypeKeywordRecordTypeConverter))]
  public sealed class KeywordTypeKeywordRecordTypeDataObject : GenericDisconnectedObject<KeywordTypeKeywordRecordTypeDataObject>, ICacheable, IDataObject {

    /// <summary>
    /// The three key columns together form the composite primary key, so no single ID identifies a
    /// row on its own.
    /// </summary>
    [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true), Category("KeywordType/KeywordRecordType Information")]
    public long KeywordTypeID {
      get {
        return GetValue<long>("KeywordTypeID");
      }

      set {
        SetValue("KeywordTypeID", value);
      }
    }

    [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true), Category("KeywordType/KeywordRecordType Information")]
    public long KeywordRecordTypeID {
      get {
        return GetValue<long>("KeywordRecordTypeID");
      }

      set {
        SetValue("KeywordRecordTypeID", value);
      }
    }

    [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true), Category("KeywordType/KeywordRecordType Information")]
    public long DocumentTypeID {
      get {
        return GetValue<long>("DocumentTypeID");
      }

      set {
        SetValue("DocumentTypeID", value);
      }
    }

    /// <summary>
    /// The database generates this value and syncs it back after each write; as the version column
    /// checked on every update, it rejects changes to a row modified since it was read.
    /// </summary>
    [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
    protected override System.Data.Linq.Binary Timestamp {
      get {
        return GetTimestamp();
      }
      set {
        SetTimestamp(value);
      }
    }

    /// <summary>
    /// Throws a plain Exception when the argument is not a FenteLor.keysetxkeytype; DocumentTypeID
    /// is not copied.
    /// </summary>
    public void LoadDataObject(Meldanix.Data.DataObject dataObject) {
      FenteLor.keysetxkeytype keysetxkeytype = dataObject as FenteLor.keysetxkeytype;
      if (!(dataObject is FenteLor.keysetxkeytype)) {
        throw new System.Exception();
      }
      keysetxkeytype.keytypenum = KeywordTypeID;
      keysetxkeytype.keysettablenum = KeywordRecordTypeID;
    }
  }
}
