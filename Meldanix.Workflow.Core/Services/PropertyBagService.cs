/*
 * Converts between plain .NET values and a workflow property bag. Writes go through SetProperty,
 * which removes the key for null, sends arrays to SetPropertyArray and stores scalars of the
 * primitive, string and DateTime types, throwing for anything else; nullable arrays are first
 * compacted by PrepareNullableArray and CopyArray. Reads use Convert.ChangeType to the requested
 * type and treat a stored scalar and a stored array interchangeably: a scalar read of an array
 * takes its first element, and an array read of a scalar wraps it. CopyToDictionary flattens a bag
 * and adds document date, time and item number entries. When a trace is given, sets and failed
 * conversions are written to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Unity;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Services
{
    [Shared.DependencyInjected(ServiceLifetime.Singleton, typeof(IPropertyBagService))]
    class PropertyBagService : IPropertyBagService
    {
        public PropertyBagService()
        {
        }

        public void SetProperty(IPropertyBag propertyBag, IWorkflowTrace trace, String propertyName, object value)
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
            Guard.DoNotVerify(value);

            Type type = null;
            if (value != null) type = value.GetType();
            // Boxing a Nullable<T> gives either null or the plain value, so no nullable type
            // reaches the switch below. A null value deletes the key instead of storing null; if
            // the key is absent, nothing happens and nothing is traced.
            if (value == null)
            {
                if (propertyBag.ContainsKey(propertyName))
                {
                    propertyBag.Remove(propertyName);

                    if (trace != null)
                    {
                        trace.Write("Property " + propertyName + " was removed from workflow property bag");
                    }
                }
                return;
            }

            // Arrays are checked before the type code because an array's type code is Object,
            // which would hit the default case and throw.
            if (type.IsArray)
            {
                SetPropertyArray(propertyBag, trace, propertyName, (System.Array)value);
                return;
            }

            // An enum gives the type code of its underlying type, so an enum declared over int is
            // stored as its Int32 number. Object, DBNull and Empty codes fall to the default case
            // and throw before the bag is changed.
            TypeCode typeCode = Type.GetTypeCode(type);
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    propertyBag.Set(propertyName, Convert.ToBoolean(value));
                    break;
                case TypeCode.Byte:
                    propertyBag.Set(propertyName, Convert.ToByte(value));
                    break;
                case TypeCode.Char:
                    propertyBag.Set(propertyName, Convert.ToChar(value));
                    break;
                case TypeCode.DateTime:
                    propertyBag.Set(propertyName, Convert.ToDateTime(value));
                    break;
                case TypeCode.Decimal:
                    propertyBag.Set(propertyName, Convert.ToDecimal(value));
                    break;
                case TypeCode.Double:
                    propertyBag.Set(propertyName, Convert.ToDouble(value));
                    break;
                case TypeCode.Int16:
                    propertyBag.Set(propertyName, Convert.ToInt16(value));
                    break;
                case TypeCode.Int32:
                    propertyBag.Set(propertyName, Convert.ToInt32(value));
                    break;
                case TypeCode.Int64:
                    propertyBag.Set(propertyName, Convert.ToInt64(value));
                    break;
                case TypeCode.SByte:
                    propertyBag.Set(propertyName, Convert.ToSByte(value));
                    break;
                case TypeCode.Single:
                    propertyBag.Set(propertyName, Convert.ToSingle(value));
                    break;
                case TypeCode.String:
                    propertyBag.Set(propertyName, Convert.ToString(value));
                    break;
                case TypeCode.UInt16:
                    propertyBag.Set(propertyName, Convert.ToUInt16(value));
                    break;
                case TypeCode.UInt32:
                    propertyBag.Set(propertyName, Convert.ToUInt32(value));
                    break;
                case TypeCode.UInt64:
                    propertyBag.Set(propertyName, Convert.ToUInt64(value));
                    break;
                default:
                    throw new System.Exception(String.Format("Unsupported data type: {0}", typeCode.ToString()));
            }

            // Reached only after a successful store, because an unsupported type throws before
            // anything is traced.
            if (trace != null)
            {
                trace.Write("Property {0} is set to '{1}'", propertyName, value.ToString());
            }
        }

        public T GetProperty<T>(IPropertyBag propertyBag, IWorkflowTrace trace, String propertyName)
            where T : IConvertible
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            T result;
            // The Try result is dropped here: a missing key, an empty array or a failed conversion
            // gives default(T), or an empty string when T is string.
            TryGetProperty(propertyBag, trace, propertyName, out result);
            return result;
        }

        public T[] GetPropertyArray<T>(IPropertyBag propertyBag, IWorkflowTrace trace, String propertyName)
            where T : IConvertible
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            T[] result;
            // The Try result is dropped here, so a failure gives an empty array, never null.
            TryGetPropertyArray(propertyBag, trace, propertyName, out result);
            return result;
        }

        public bool TryGetProperty<T>(IPropertyBag propertyBag, IWorkflowTrace trace, String propertyName, out T value)
            where T : IConvertible
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            // The out value starts as an empty string for string targets and as default(T)
            // otherwise, and keeps that value on every false return.
            Type type = typeof(T);
            if (Type.GetTypeCode(type) == TypeCode.String)
            {
                value = (T)System.Convert.ChangeType(String.Empty, type);
            }
            else {
                value = default;
            }

            object propValue;
            if (!propertyBag.TryGetValue(propertyName, out propValue))
            {
                return false;

            }

            // A stored array is read through its first element, e.g. an Int32[] {7, 9} read as
            // string gives "7"; an empty array counts as not found.
            if (propValue.GetType().IsArray)
            {
                var arr = (System.Array)propValue;
                if (arr.Length == 0)
                {
                    return false;
                }

                propValue = arr.GetValue(0);
            }

            try {
                // Convert.ChangeType does the conversion or parsing, e.g. a stored string "12"
                // read as Int32 gives 12; a value it cannot convert, such as "abc" to Int32, is
                // caught and returned as false.
                value = (T)System.Convert.ChangeType(propValue, type);
            }
            catch (Exception) {
                if (trace != null)
                    trace.Write(WorkflowTraceLevel.Warning, "Failed to convert property {0} to data type {1}, its current value is: {2}", propertyName, type, value.ToString());
                return false;
            }
            return true;
        }

        public bool TryGetPropertyArray<T>(IPropertyBag propertyBag, IWorkflowTrace trace, String propertyName, out T[] value)
            where T : IConvertible
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            // Starts as an empty array so that every false return hands back a non-null, empty
            // result.
            value = new T[0];
            object propertyValue;
            if (!propertyBag.TryGetValue(propertyName, out propertyValue))
            {
                return false;
            }

            var propertyType = propertyValue.GetType();
            if (propertyType.IsArray)
            {
                // When the element type matches, the stored array object itself is returned
                // through a reference cast, with no copy.
                if (propertyType.GetElementType() == typeof(T))
                {
                    value = (T[])propertyValue;
                }
                else
                {
                    // Other element types are converted one by one into a new T array, e.g. a
                    // String[] {"1", "2"} read as Int32 gives {1, 2}; the first element that fails
                    // stops the loop and returns false, with value still the empty array.
                    var propertyArray = (System.Array)propertyValue;
                    var tempArray = System.Array.CreateInstance(typeof(T), propertyArray.Length);
                    for (int i = 0; i < propertyArray.Length; i++)
                    {
                        var result = propertyArray.GetValue(i);
                        try
                        {
                            result = (T)System.Convert.ChangeType(result, typeof(T));
                        }
                        catch (Exception)
                        {
                            if (trace != null)
                                trace.Write(WorkflowTraceLevel.Warning, "Failed to convert property {0} array element to data type {1}, its current value is: {2}", propertyName, typeof(T), result?.ToString() ?? "null");
                            return false;
                        }
                        tempArray.SetValue(result, i);
                    }
                    value = (T[])tempArray;
                }
            }
            else
            {
                // A single stored value is wrapped into a one-element array, e.g. an Int32 5 read
                // as String gives {"5"}.
                var tempArray = System.Array.CreateInstance(typeof(T), 1);
                object result;
                try
                {
                    result = (T)System.Convert.ChangeType(propertyValue, typeof(T));

                }
                catch (Exception)
                {
                    if (trace != null)
                        trace.Write(WorkflowTraceLevel.Warning, "Failed to convert property {0} to data type {1}, its current value is: {2}", propertyName, typeof(T), propertyValue.ToString());
                    return false;
                }

                tempArray.SetValue(result, 0);
                value = (T[])tempArray;
            }
            return true;
        }

        /// <summary>
        /// Untyped read with no conversion and no trace: an array comes back as stored, a scalar is
        /// wrapped into a one-element array of its own runtime type, and a missing key gives false
        /// with an empty object array.
        /// </summary>
        public bool TryGetPropertyArray(IPropertyBag propertyBag, String propertyName, out System.Array value)
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));

            value = System.Array.CreateInstance(typeof(object), 0);
            object propertyValue;
            if (!propertyBag.TryGetValue(propertyName, out propertyValue))
            {
                return false;
            }

            var propertyType = propertyValue.GetType();
            if (propertyType.IsArray)
            {
                value = (System.Array)propertyValue;
            }
            else
            {
                var tempArray = System.Array.CreateInstance(propertyType, 1);
                tempArray.SetValue(propertyValue, 0);
                value = tempArray;
            }
            return true;
        }

        public IDictionary<String, object> CopyToDictionary(IPropertyBag propertyBag, ISession sessionIn, IWorkItem content)
        {
            Guard.DoNotVerify(propertyBag);
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            var session = (Meldanix.Core.Session)sessionIn;
            var returnVal = new Dictionary<String, object>();
            
            if (propertyBag != null)
            {
                // Bag entries are copied first, so any OBProperty key the bag already holds keeps
                // the bag's value instead of the derived one.
                foreach (var entry in propertyBag)
                {
                    returnVal.Add(entry.Key, entry.Value);
                }
            }

            // Formatted with the session's date format; the stored-date and stored-time entries
            // below format the same DateStored value with the session's date and time formats.
            AddToDictionaryIfNotPresent("OBProperty_DocumentDate", content.Date.ToString(session.DateFormat), returnVal);

            // Only documents get the stored date and time entries; other work item types get just
            // the date and the item number.
            if (content.WorkItemType == WorkItemType.Document)
            {
                var document = (IDocument)content;
                AddToDictionaryIfNotPresent("OBProperty_DateStored", document.DateStored.ToString(session.DateFormat), returnVal);
                AddToDictionaryIfNotPresent("OBProperty_TimeStored", document.DateStored.ToString(session.TimeFormat), returnVal);
            }
            
            AddToDictionaryIfNotPresent("OBProperty_ItemNum", content.ID.ToString(), returnVal);
            return returnVal;
        }

        private static void AddToDictionaryIfNotPresent(String propKey, String propVal, IDictionary<String, object> dictionary)
        {
            Guard.StringIsNotNullOrWhitespace(propKey, nameof(propKey));
            Guard.StringIsNotNullOrWhitespace(propVal, nameof(propVal));
            Guard.VerifyArgumentNotNull(dictionary, nameof(dictionary));

            // Existing keys are left untouched, so this never overwrites a value and never throws
            // on a duplicate key.
            if (!dictionary.ContainsKey(propKey))
                dictionary.Add(propKey, propVal);
        }

        private static Boolean IsNullable(Type type)
        {
            Guard.VerifyArgumentNotNull(type, nameof(type));

            // True only for closed Nullable<T> types such as int?; a plain int or a reference type
            // gives false.
            return type.IsGenericType &&
              type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        private static Array PrepareNullableArray(Array value)
        {
            Guard.VerifyArgumentNotNull(value, nameof(value));

            // given a nullable array, returns an array with Nullables stripped out
            TypeCode typeCode = Type.GetTypeCode(System.Nullable.GetUnderlyingType(value.GetType().GetElementType()));
            // Inner types outside the listed cases, such as a nullable user-defined struct, leave
            // arr as the original nullable array, which SetPropertyArray then rejects as
            // unsupported.
            Array arr = value;
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    arr = CopyArray<Boolean>(value);
                    break;
                case TypeCode.Byte:
                    arr = CopyArray<Byte>(value);
                    break;
                case TypeCode.Char:
                    arr = CopyArray<Char>(value);
                    break;
                case TypeCode.DateTime:
                    arr = CopyArray<DateTime>(value);
                    break;
                case TypeCode.Decimal:
                    arr = CopyArray<Decimal>(value);
                    break;
                case TypeCode.Double:
                    arr = CopyArray<Double>(value);
                    break;
                case TypeCode.Int16:
                    arr = CopyArray<Int16>(value);
                    break;
                case TypeCode.Int32:
                    arr = CopyArray<Int32>(value);
                    break;
                case TypeCode.Int64:
                    arr = CopyArray<Int64>(value);
                    break;
                case TypeCode.SByte:
                    arr = CopyArray<SByte>(value);
                    break;
                case TypeCode.Single:
                    arr = CopyArray<Single>(value);
                    break;
                case TypeCode.UInt16:
                    arr = CopyArray<UInt16>(value);
                    break;
                case TypeCode.UInt32:
                    arr = CopyArray<UInt32>(value);
                    break;
                case TypeCode.UInt64:
                    arr = CopyArray<UInt64>(value);
                    break;
            }
            return arr;
        }

        private static Array CopyArray<T>(Array value)
            where T : struct
        {
            Guard.VerifyArgumentNotNull(value, nameof(value));

            // copies an array by stripping out Nullables
            var list = new List<T>();
            // Each element is unboxed as T?, so null entries are dropped and the result can be
            // shorter, e.g. int?[] {1, null, 3} becomes int[] {1, 3} and later indexes shift down.
            foreach (T? element in value)
            {
                if (element.HasValue)
                {
                    list.Add(element.Value);
                }
            }
            return list.ToArray();
        }

        private static void SetPropertyArray(
            IPropertyBag propertyBag,
            IWorkflowTrace trace,
            String propertyName,
            Array value)
        {
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));
            Guard.DoNotVerify(trace);
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
            Guard.VerifyArgumentNotNull(value, nameof(value));

            var valueTypes = value.GetType().GetElementType();

            // After compaction the element type is read again, so an int?[] is stored through the
            // Int32 case as a plain int array.
            if (IsNullable(valueTypes))
            {
                value = PrepareNullableArray(value);
                valueTypes = value.GetType().GetElementType();
            }

            TypeCode typeCode = Type.GetTypeCode(valueTypes);
            // Each case stores a typed array; an array of any other element type, such as
            // object[], throws before the bag is touched.
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    propertyBag.Set(propertyName, value as Boolean[]);
                    break;
                case TypeCode.Byte:
                    propertyBag.Set(propertyName, value as Byte[]);
                    break;
                case TypeCode.Char:
                    propertyBag.Set(propertyName, value as Char[]);
                    break;
                case TypeCode.DateTime:
                    propertyBag.Set(propertyName, value as DateTime[]);
                    break;
                case TypeCode.Decimal:
                    propertyBag.Set(propertyName, value as Decimal[]);
                    break;
                case TypeCode.Double:
                    propertyBag.Set(propertyName, value as Double[]);
                    break;
                case TypeCode.Int16:
                    propertyBag.Set(propertyName, value as Int16[]);
                    break;
                case TypeCode.Int32:
                    propertyBag.Set(propertyName, value as Int32[]);
                    break;
                case TypeCode.Int64:
                    propertyBag.Set(propertyName, value as Int64[]);
                    break;
                case TypeCode.SByte:
                    propertyBag.Set(propertyName, value as SByte[]);
                    break;
                case TypeCode.Single:
                    propertyBag.Set(propertyName, value as Single[]);
                    break;
                case TypeCode.String:
                    propertyBag.Set(propertyName, value as String[]);
                    break;
                case TypeCode.UInt16:
                    propertyBag.Set(propertyName, value as UInt16[]);
                    break;
                case TypeCode.UInt32:
                    propertyBag.Set(propertyName, value as UInt32[]);
                    break;
                case TypeCode.UInt64:
                    propertyBag.Set(propertyName, value as UInt64[]);
                    break;
                default:
                    throw new System.Exception(String.Format("Unsupported data type: {0}", typeCode.ToString()));
            }

            if (trace != null)
            {
                // Lists the stored elements separated by commas after any nullable entries were
                // removed, e.g. {1, 3} traces as '1, 3'; string arrays keep their null entries,
                // which show as null.
                var valueStr = new StringBuilder();
                foreach (var val in value)
                {
                    if (valueStr.Length > 0) valueStr.Append(", ");
                    valueStr.AppendFormat("{0}", val?.ToString() ?? "null");
                }
                trace.Write("Set property {0} to array value '{1}'", propertyName, valueStr.ToString());
            }
        }
    }
}
