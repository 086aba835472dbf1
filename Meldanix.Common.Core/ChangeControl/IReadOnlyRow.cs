using System;

namespace Meldanix.Common.Core.ChangeControl {
    public interface IReadOnlyRow {
        object Data { get; set; }
        object ObjectGuid { get; set; }
        string TableName { get; set; }
        object ColumnValues { get; set; }
        object Properties { get; set; }
        long GlobalId { get; set; }
        object ValidDocuments { get; set; }
        bool TryGetObjectIdentifier(out ObjectIdentifier arg1);
        object ConditionalReferences { get; set; }
        bool ContainsColumn(object arg1);
        bool IsBaseObject { get; set; }
        object BaseGuid { get; set; }
        object GetColumnAsLong(object arg1);
    }
}
