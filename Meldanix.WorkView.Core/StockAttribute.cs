/*
 * Represents a built-in attribute of objects, such as name, ID or creation date, that has no
 * attribute row behind it. Its ID, name, column, type, length and flags are fixed in the
 * constructor. Most other members return constants, and setters or members that need a data source
 * either throw or return empty values. TableName and FromObjectTable map each stock column to the
 * table that holds it.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;

using Meldanix.Data;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  internal class StockAttribute : IStockAttribute
  {
    private StockAttributeID _ID;
    private string _name;
    private string _columnName;
    private long _dataLen;
    private StockAttributeFlags _flags;
    private AttributeType _dataType;

    /// <summary>
    /// Uses the name as the column name as well.
    /// </summary>
    public StockAttribute(int id, string name, AttributeType dataType, int dataLen, StockAttributeFlags flags)
      : this(id, name, name, dataType, dataLen, flags) { }

    public StockAttribute(int id, string name, string columnName, AttributeType dataType, int dataLen, StockAttributeFlags flags)
    {
      // The integer is cast to StockAttributeID without checking that it is a defined value.
      _ID = (StockAttributeID)id;
      _name = name;
      _columnName = columnName;
      _dataLen = dataLen;
      _flags = flags;
      _dataType = dataType;
    }

    /// <summary>
    /// Read from the enum's numeric value; the ID is fixed, so the setter always throws
    /// InvalidOperationException.
    /// </summary>
    public long ID
    {
      get
      {
        return Convert.ToInt64(_ID);
      }
      set
      {
        throw new InvalidOperationException("ID may not be set on a StockAttribute");
      }
    }

    /// <summary>
    /// With no data row or mask, these keys are 0 and the flag sets are None.
    /// </summary>
    public long DataID
    {
      get { return 0; }
    }

    public StockAttributeID ColumnID
    {
      get { return _ID; }
    }

    public string Name
    {
      get { return _name; }
    }

    public AttributeType Type
    {
      get { return _dataType; }
    }

    public long AttributeMaskId
    {
      get { return 0; }
    }

    public AttributeMaskFlags MaskFlags
    {
      get { return AttributeMaskFlags.None; }
    }

    public AttributeFlags Flags
    {
      get { return AttributeFlags.None; }
    }

    /// <summary>
    /// Built from the numeric ID, so ID 5 gives "_5".
    /// </summary>
    public string Alias
    {
      get { return "_" + ID.ToString(); }
    }

    /// <summary>
    /// Reads 0; setting it throws NotImplementedException, unlike the InvalidOperationException
    /// thrown by the ID and IndexType setters.
    /// </summary>
    public long ClassID
    {
      get
      {
        return 0;
      }
      set
      {
        throw new NotImplementedException("ClassID may not be set on a stock attribute");
      }

    }

    public string ColumnName
    {
      get
      {
        return _columnName;
      }
    }

    public string DefaultValue
    {
      get
      {
        return String.Empty;
      }
    }

    public string DisplayName
    {
      get
      {
        return Name;
      }
    }

    public long IndexType
    {
      get
      {
        return 0;
      }
      set
      {
        throw new InvalidOperationException("IndexType may not be set on a StockAttribute");
      }
    }

    /// <summary>
    /// Groups stock columns by the table that holds them: the object table, the object instance
    /// table or the class table. A ColumnID outside these groups yields an empty string.
    /// </summary>
    public string TableName
    {
      get
      {
        string tableName = String.Empty;
        switch (ColumnID)
        {
          // These seven must match the list in FromObjectTable, which treats the same columns as
          // coming from the object table.
          case StockAttributeID.Name:
          case StockAttributeID.Description:
          case StockAttributeID.Revision:
          case StockAttributeID.Sequence:
          case StockAttributeID.ID:
          case StockAttributeID.CreateDate:
          case StockAttributeID.ModifyDate:
            tableName = Schema.rmobject.TableName;
            break;

          case StockAttributeID.ClassID:
          case StockAttributeID.MarkForDelete:
          case StockAttributeID.SubID:
          case StockAttributeID.Flags:
          case StockAttributeID.ParentID:
          case StockAttributeID.IsPublic:
          case StockAttributeID.OwnerID:
            tableName = "dranerel.rmobjectinstance";
            break;

          case StockAttributeID.ClassAlias:
          case StockAttributeID.ClassName:
          case StockAttributeID.IsIndex:
            tableName = Schema.rmclass.TableName;
            break;
        }

        return tableName;
      }
    }

    /// <summary>
    /// Boolean and Integer both become INT, DateTime and TimeOnly both become TIME, Date becomes
    /// DATE and Float becomes REAL. Every other type falls back to LONGTEXT.
    /// </summary>
    public DataType DBType
    {
      get
      {
        switch (Type)
        {
          case AttributeType.Boolean: return Meldanix.Data.DataType.INT;
          case AttributeType.Date: return Meldanix.Data.DataType.DATE;
          case AttributeType.DateTime: return Meldanix.Data.DataType.TIME;
          case AttributeType.Integer: return Meldanix.Data.DataType.INT;
          case AttributeType.Float: return Meldanix.Data.DataType.REAL;
          case AttributeType.TimeOnly: return Meldanix.Data.DataType.TIME;
          default: return Meldanix.Data.DataType.LONGTEXT;
        }
      }
    }

    public long DataLen
    {
      get
      {
        return _dataLen;
      }
    }

    public long RelatedClassID
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// True only for the columns that TableName places in the object table.
    /// </summary>
    public bool FromObjectTable
    {
      get
      {
        switch (ColumnID)
        {
          case StockAttributeID.Name:
          case StockAttributeID.Description:
          case StockAttributeID.Revision:
          case StockAttributeID.Sequence:
          case StockAttributeID.ID:
          case StockAttributeID.CreateDate:
          case StockAttributeID.ModifyDate:
            return true;

          default:
            return false;
        }
      }
    }

    public bool IsSystemRequired
    {
      get
      {
        return true;
      }
    }

    public bool IsStockAttribute
    {
      get
      {
        return true;
      }
    }

    public bool IsTransient
    {
      get
      {
        return false;
      }
    }

    public bool IsAggregateTarget
    {
      get { return false; }
    }

    public bool IsReadOnlyAggregateTarget
    {
      get { return false; }
    }

    /// <summary>
    /// Returns a new empty array on each read.
    /// </summary>
    public long[] AttributesCausingRecalculate
    {
      get { return new List<long>().ToArray(); }
    }

    public bool IsPersisted
    {
      get
      {
        return true;
      }
    }

    public bool SpecifyFloatPrecision
    {
      get { return false; }
    }

    public long MaximumFloatPrecision
    {
      get { return 0; }
    }

    public long MinimumFloatPrecision
    {
      get { return 0; }
    }

    /// <summary>
    /// Always 1, while the other numeric settings here are 0.
    /// </summary>
    public long TrackChanges
    {
      get { return 1; }
    }

    public string DisplayNameLocalized
    {
      get { return Name; }
    }

    public bool IsLongTextAttribute
    {
      get { return false; }
    }

    /// <summary>
    /// No class or related class is linked, so both return null and callers must handle that.
    /// </summary>
    public IClass Class
    {
      get { return null; }
    }

    public string ExtColumnName
    {
      get { return string.Empty; }
    }

    public IClass RelatedClass
    {
      get { return null; }
    }

    public bool IsCalculation
    {
      get { return false; }
    }

    public string SourceSpecification
    {
      get { return string.Empty; }
    }

    public TransientType TransientType
    {
      get { return TransientType.None; }
    }

    /// <summary>
    /// Reads null; setting throws NotImplementedException.
    /// </summary>
    public ITransientInfo TransientInfo
    {
      get { return null; }
      set { throw new NotImplementedException("You may not set TransifneInfo on a StockAttribute"); }
    }

    public long ParentMustExist
    {
      get { return 0; }
    }

    /// <summary>
    /// Throws on read, as does DataObject. Code that treats stock attributes like stored ones must
    /// check IsStockAttribute before touching these.
    /// </summary>
    public string DataSourceName
    {
      get { throw new NotImplementedException("DataSourceName is not applicable to StockAttributes"); }
    }

    public Schema.rmattribute DataObject
    {
      get { throw new NotImplementedException("StockAttributes have no backing dataobject"); }
    }

    public bool IsEncrypted
    {
      get { return false; }
    }

    public string InitializationVector
    {
      get { return string.Empty; }
    }

    public AttributeDataEncryptionType EncryptionType
    {
      get { return AttributeDataEncryptionType.None; }
    }

    /// <summary>
    /// True when any of the requested bits is set, not all of them. Asking for two flags returns
    /// true when the attribute has either one.
    /// </summary>
    public bool GetFlag(StockAttributeFlags stockFlags)
    {
      return (_flags & stockFlags) > 0;
    }

    /// <summary>
    /// Returns false whatever the class ID.
    /// </summary>
    public bool IsRelatedToClass(long classID)
    {
      return false;
    }
  }
}
