using System;

namespace Meldanix.Common.Core.ChangeControl {
    public interface IEGenericDataObject {
        string GetColumnAsString(object arg1);
        object GetColumnAsLong(object arg1);
        object ObjectGuid { get; set; }
        void Add(object arg1, object arg2);
        void AddProperty(object arg1, object arg2);
        long GlobalId { get; set; }
        string TableName { get; set; }
        bool IsMapOnly { get; set; }
    }
}
