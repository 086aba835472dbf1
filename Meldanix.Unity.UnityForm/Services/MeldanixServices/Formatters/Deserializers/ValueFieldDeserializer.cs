namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
    using System;
    using System.Text;
    using Meldanix.Unity.UnityForm;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// A field deserializer that converts an Element into a ValueField object.
    /// </summary>
    internal class ValueFieldDeserializer : FullDeserializer<ValueField, ValueFieldList>
    {
        /// <summary>
        /// Fields are matched to these definitions by the "Name" element.
        /// </summary>
        private readonly ValueFieldDefinitionList _valueFieldDefinitions;

        /// <remarks>
        /// Until the DateTime serialization is handled in the TV API, we have
        /// to check for the default value of DateTime and perform some 
        /// normalization to counteract the behaviour.
        /// </remarks>
        private DateTime? DefaultDateTimeValue { get { return default(DateTime?); } }

        public ValueFieldDeserializer(Application application, ValueFieldDefinitionList fieldDefinitions)
            : base(application)
        {
            _valueFieldDefinitions = fieldDefinitions;
        }

        public override ValueFieldList CreateItemList()
        {
            return new ValueFieldList();
        }

        /// <summary>
        /// Deserializes an element into a Field object
        /// </summary>
        /// <param name="element">The element which contains the serialized data</param>
        /// <returns>A current, deserialized Field</returns>
        public override ValueField Deserialize(Element element)
        {
            // The name read here is used for the definition lookup; the field's Name is read again
            // from the same element below.
            string fieldName = element.GetName("Name", "");

            // Remember that all Fields are derived from FieldDefinitions.
            // Therefore, when we deserialize a Field we need the FieldDefinition it inherits from.
            ValueFieldDefinition fieldDefinition = _valueFieldDefinitions.Find(fieldName);

            ValueField valueField = new ValueField(Application, fieldDefinition)
            {
                Name = element.GetName("Name", ""),
                AlphaNumericValue = element.GetString("AlphaNumericValue", null),
            };

            // Each typed value is assigned only when present, so absent elements leave the
            // ValueField's own defaults in place instead of overwriting them with null or zero.
            bool? booleanValue = element.GetNullableBool("BooleanValue");
            if (booleanValue.HasValue)
            {
                valueField.BooleanValue = booleanValue.Value;
            }

            // The fallback is a null DateTime?, so a missing date leaves DateTimeValue unset.
            DateTime? dateTimeValue = element.GetNullableDateTime("DateTimeValue", DefaultDateTimeValue);
            if (dateTimeValue.HasValue)
            {
                valueField.DateTimeValue = dateTimeValue.Value;
            }

            double? floatValue = element.GetNullableDouble("FloatValue");
            if (floatValue.HasValue)
            {
                valueField.FloatingPointValue = floatValue.Value;
            }

            decimal? decimalValue = element.GetNullableDecimal("DecimalValue");
            if (decimalValue.HasValue)
            {
                valueField.DecimalValue = decimalValue.Value;
            }

            long? smallNumericValue = element.GetNullableLong("SmallNumericValue");
            if (smallNumericValue.HasValue)
            {
                // The "SmallNumericValue" element feeds Numeric9Value.
                valueField.Numeric9Value = smallNumericValue.Value;
            }

            // The field reads "CurrencyFormat" while the definition reads "CurrencyFormatId"; the
            // two element names differ.
            long? currencyFormatID = element.GetNullableLong("CurrencyFormat");
            if (currencyFormatID.HasValue)
            {
                valueField.CurrencyFormatID = currencyFormatID.Value;
            }

            return valueField;
        }
    }
}
