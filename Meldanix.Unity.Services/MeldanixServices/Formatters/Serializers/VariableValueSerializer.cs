/*
 * Flattens a business rules VariableValue into one element of named properties. A null value
 * yields only isNull set to true. A scalar adds isArray, its type code and its string form. An
 * array adds the type code, arrayLength, and, for each index, an isValueNull flag plus a value
 * entry when the item is not null.
 */
using System;
using Meldanix.Unity.Workflow.BusinessRulesEngine;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class VariableValueSerializer : ItemSerializer<VariableValue>
    {
        public override Meldanix.Types.Element Serialize(VariableValue value)
        {
            var element = new Meldanix.Types.Element("VariableValue");
            element["isNull"] = value == null;

            if (value == null) return element;

            element["isArray"] = value.IsArray;
            if (!value.IsArray)
            {
                element["typeCode"] = (long)value.TypeCode;
                element["value"] = Convert.ToString(value);
            }
            else
            {
                var values = (Array)value.Value;
                element["typeCode"] = (long) value.TypeCode;
                element["arrayLength"] = values.Length;

                // Indexed keys flatten the array; for example, items 7 and null give isValueNull0
                // false, value0 "7", isValueNull1 true, and no value1.
                for (int j = 0; j < values.Length; j++)
                {
                    var val = values.GetValue(j);
                    var isValueNullKey = "isValueNull" + j;
                    element[isValueNullKey] = (val == null);
                    if (val == null)
                        continue;

                    var valueKey = "value" + j;
                    element[valueKey] = Convert.ToString(val);
                }
            }

            return element;
        }
    }
}
