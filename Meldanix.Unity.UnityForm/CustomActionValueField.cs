/*
 * Value field that takes an untyped object and stores it in the slot matching its definition's
 * DataType, converting through System.Convert with the current culture.
 */
using System;

namespace Meldanix.Unity.UnityForm
{
    internal class CustomActionValueField : ValueField
    {
        internal CustomActionValueField(Application app, ValueFieldDefinition fieldDefinition) :
            base(app, fieldDefinition)
        {
            this.FieldDefinition = fieldDefinition;
        }

        public void SetValue(object newValue)
        {
            // A null input returns without touching the field, so any earlier value stays in
            // place.
            if (newValue != null)
            {
                switch (this.FieldDefinition.DataType)
                {
                    case FieldDataType.AlphaNumeric:
                        this.AlphaNumericValue = Convert.ToString(newValue);
                        break;
                    case FieldDataType.Boolean:
                        this.BooleanValue = Convert.ToBoolean(newValue);
                        break;
                    case FieldDataType.FloatingPoint:
                        this.FloatingPointValue = Convert.ToDouble(newValue);
                        break;
                    case FieldDataType.Numeric9:
                        // Convert.ToInt64 rounds fractional numbers to even, so 2.5 stores 2 and
                        // 3.5 stores 4, while a string such as "2.5" throws FormatException.
                        this.Numeric9Value = Convert.ToInt64(newValue);
                        break;
                    case FieldDataType.Numeric20:
                    // These three types share DecimalValue, so they convert identically.
                    case FieldDataType.Currency:
                    case FieldDataType.SpecificCurrency:
                        this.DecimalValue = Convert.ToDecimal(newValue);
                        break;
                    case FieldDataType.DateTime:
                    case FieldDataType.OldDate:
                        this.DateTimeValue = Convert.ToDateTime(newValue);
                        break;
                    // Data types without a case throw instead of leaving the value unset.
                    default:
                        throw new InvalidOperationException(
                            string.Format("Unknown data type ({0}).", this.FieldDefinition.DataType));
                }
            }
        }
    }
}
