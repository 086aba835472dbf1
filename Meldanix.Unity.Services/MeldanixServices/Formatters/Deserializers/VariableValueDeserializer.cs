/*
 * Rebuilds a business-rules VariableValue from an Element that stores a null flag, a TypeCode
 * number, and either one scalar value or an array spread over numbered keys. A scalar is converted
 * to the given TypeCode with Convert.ChangeType. An array is allocated with the matching element
 * type and filled slot by slot, honoring a null flag for each slot.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Workflow.BusinessRulesEngine;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.BusinessRulesEngine.VariableValue.
    /// </summary>
    internal class VariableValueDeserializer : ItemDeserializer<VariableValue>
    {
        /// <summary>
        /// Constructs a new deserializer instance
        /// for converting instances of Meldanix.Types.Element to
        /// Meldanix.Unity.BusinessRulesEngine.VariableValue.
        /// </summary>
        /// <param name="application">The application to be used with the deserializer.</param>
        public VariableValueDeserializer(Application application)
            : base(application)
        {
        }

        /// <inheritdoc />
        public override VariableValue Deserialize(Element element)
        {
            var isNull = Convert.ToBoolean(element["isNull"]);
            // A null variable is returned as null itself, not as a VariableValue that wraps null.
            if (isNull) return null;

            // The stored number is cast to System.TypeCode, which then picks the target type for
            // every conversion below.
            var typeCode = (TypeCode) Convert.ToInt64(element["typeCode"]);
            var isArray = Convert.ToBoolean(element["isArray"]);
            if (!isArray)
            {
                // Convert.ChangeType produces the requested type, e.g. the string "5" with
                // TypeCode.Int32 becomes the int 5.
                return new VariableValue(Convert.ChangeType(element["value"], typeCode));
            }

            // This length sets how many numbered key pairs are read; a length of 0 gives an empty
            // array.
            var arrayLength = Convert.ToInt32(element["arrayLength"]);

            Type arrayType;
            // Only these TypeCodes map to an array element type, and any other code throws
            // NotSupportedException before any array is allocated.
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    arrayType = typeof(bool);
                    break;
                case TypeCode.Char:
                    arrayType = typeof(char);
                    break;
                case TypeCode.SByte:
                    arrayType = typeof(sbyte);
                    break;
                case TypeCode.Byte:
                    arrayType = typeof(byte);
                    break;
                case TypeCode.Int16:
                    arrayType = typeof(short);
                    break;
                case TypeCode.UInt16:
                    arrayType = typeof(ushort);
                    break;
                case TypeCode.Int32:
                    arrayType = typeof(int);
                    break;
                case TypeCode.UInt32:
                    arrayType = typeof(uint);
                    break;
                case TypeCode.Int64:
                    arrayType = typeof(long);
                    break;
                case TypeCode.UInt64:
                    arrayType = typeof(ulong);
                    break;
                case TypeCode.Single:
                    arrayType = typeof(float);
                    break;
                case TypeCode.Double:
                    arrayType = typeof(double);
                    break;
                case TypeCode.Decimal:
                    arrayType = typeof(decimal);
                    break;
                case TypeCode.DateTime:
                    arrayType = typeof(DateTime);
                    break;
                case TypeCode.String:
                    arrayType = typeof(string);
                    break;
                default:
                    throw new NotSupportedException(string.Format("Data type {0} is not supported", typeCode));
            }

            // Array.CreateInstance yields a typed array, e.g. int[3] rather than object[3], so
            // each value must already be converted to that type before SetValue accepts it.
            var arrayObject = Array.CreateInstance(arrayType, arrayLength);
            for (var i = 0; i < arrayLength; i++)
            {
                // Each slot i has its own pair of keys: slot 2, for example, reads isValueNull2
                // and then value2.
                var isValueNullKey = "isValueNull" + i;
                var isValueNull = Convert.ToBoolean(element[isValueNullKey]);
                // A null slot is skipped and keeps the array default, which is null for strings
                // but 0 or false for value types.
                if (isValueNull) continue;

                var key = "value" + i;
                var value = Convert.ChangeType(element[key], typeCode);
                arrayObject.SetValue(value, i);
            }

            // The whole typed array is wrapped as a single VariableValue.
            return new VariableValue(arrayObject);
        }
    }
}
