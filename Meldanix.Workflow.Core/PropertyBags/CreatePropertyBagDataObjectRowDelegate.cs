using System;
using Meldanix.Data;
namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// Creates a Data Object of the given type.
    /// </summary>
    internal delegate Tdataobject CreatePropertyBagDataObjectRowDelegate<Tdataobject, Tscope>(Tscope scope, string propertyName, bool isArray, long arrayIndex, long sequenceNumber, long maxSequenceNumber, TypeCode typeCode, object rowValue, long valueLength, DateTime timestamp)
        where Tdataobject : DataObject, new()
        where Tscope : Meldanix.Workflow.PropertyBags.IPropertyBagDatabaseStorageRowIdentifier;
}
