/*
 * Builds property bag values from typed scalars or arrays, from a TypeCode with one or several
 * string forms, or from an untyped object.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagValueProvider {
        IPropertyBagValue Create<T>(T value) where T : IConvertible;
        IPropertyBagValue Create<T>(T[] value) where T : IConvertible;
        IPropertyBagValue Create(TypeCode typeCode, string value);
        IPropertyBagValue Create(TypeCode typeCode, IEnumerable<string> values);
        IPropertyBagValue Create(object value);
    }
}
