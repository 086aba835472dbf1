/*
 * Reads and writes the property bag fields of one database row type, so storage code can work with
 * any such DataObject row through the same calls.
 */
using System;
using Meldanix.Data;

namespace Meldanix.Workflow.PropertyBags {
    internal interface IPropertyBagDataObjectAccessor<Tdataobject> where Tdataobject : DataObject, new() {
        string GetPropertyName(Tdataobject dbObj);
        bool IsArray(Tdataobject dbObj);
        TypeCode GetTypeCode(Tdataobject dbObj);
        long GetElementLocation(Tdataobject dbObj);
        long GetSequenceNumber(Tdataobject dbObj);
        long GetMaxSequenceNumber(Tdataobject dbObj);
        string GetPropertyValue(Tdataobject dbObj);
        /// <summary>
        /// SetPropertyValue is the only member that writes; every other member reads from the given
        /// row.
        /// </summary>
        void SetPropertyValue(Tdataobject dbObj, string value);
        long GetPropertyValueLength(Tdataobject dbObj);
        DateTime GetTimestamp(Tdataobject dbObj);
    }
}
