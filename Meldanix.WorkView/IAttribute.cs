/*
 * Describes one attribute of a WorkView class: its identity, where it is stored, its type and
 * display names, and its settings for masks, transient or calculated values, float precision and
 * encryption. Only ID, ClassID, IndexType and TransientInfo can be set. The owning class and the
 * related class are each given both as an object and as an id.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Internal;
using System;

namespace Meldanix.WorkView
{
  public interface IAttribute : ICoreObjectIndexedById, ICoreObjectIndexedByName
  {
    long ID { get; set; }

    string DataSourceName { get; }

    string Alias { get; }

    IClass Class { get; }

    long ClassID { get; set; }

    string ColumnName { get; }

    long DataLen { get; }

    long DataID { get; }

    DataType DBType { get; }

    string DefaultValue { get; }

    string DisplayName { get; }

    string ExtColumnName { get; }

    bool FromObjectTable { get; }

    long IndexType { get; set; }

    bool IsStockAttribute { get; }

    long AttributeMaskId { get; }

    AttributeMaskFlags MaskFlags { get; }

    AttributeFlags Flags { get; }

    string Name { get; }

    IClass RelatedClass { get; }

    long RelatedClassID { get; }

    string TableName { get; }

    long TrackChanges { get; }

    string DisplayNameLocalized { get; }

    bool IsSystemRequired { get; }

    AttributeType Type { get; }

    bool IsTransient { get; }

    bool IsCalculation { get; }

    TransientType TransientType { get; }

    bool IsAggregateTarget { get; }

    bool IsReadOnlyAggregateTarget { get; }

    bool IsLongTextAttribute { get; }

    long[] AttributesCausingRecalculate { get; }

    bool IsPersisted { get; }

    bool SpecifyFloatPrecision { get; }

    long MinimumFloatPrecision { get; }

    long MaximumFloatPrecision { get; }

    long ParentMustExist { get; }

    string SourceSpecification { get; }

    rmattribute DataObject { get; }

    ITransientInfo TransientInfo { get; set; }

    string InitializationVector { get; }

    /// <summary>
    /// A typed enum here, while IClassProperties.EncryptionType is a raw long.
    /// </summary>
    AttributeDataEncryptionType EncryptionType { get; }

    bool IsEncrypted { get; }

    /// <summary>
    /// Tests the relation by class id alone, with no session.
    /// </summary>
    bool IsRelatedToClass(long classID);
  }
}
