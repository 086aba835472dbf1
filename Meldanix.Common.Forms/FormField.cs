namespace Meldanix.Common.Forms
{
    public class FormField : DataFormField
    {
        public FieldDataType DataType { get; set; }

        /// <summary>The input mask; empty when the field has none.</summary>
        public string Mask { get; set; }

        /// <summary>The static characters of the mask.</summary>
        public string MaskStatics { get; set; }

        public long MaximumLength { get; set; }

        public bool Required { get; set; }

        /// <summary>The number of the form's user data set the field picks from; 0 for none.</summary>
        public long Datasetnum { get; set; }

        /// <summary>The currency format of a currency field; null for the default.</summary>
        public ICurrencyFormat CurrencyFormat { get; set; }

        /// <summary>The value a new form starts with; null for none.</summary>
        public FieldValue DefaultValue { get; set; }

        /// <summary>The range of a date field; open at both ends when the field has none.</summary>
        public FieldRange<System.DateTime> DateRange { get; } = new FieldRange<System.DateTime>();

        public FieldRange<long> NumericRange { get; } = new FieldRange<long>();

        public FieldRange<double> FloatRange { get; } = new FieldRange<double>();

        /// <summary>The field whose value filters this field's cascading data set; null for none.</summary>
        public FormField CascadingDatasetParent { get; set; }

        /// <summary>The actions run when the field's value changes, such as a keyset expansion.</summary>
        public System.Collections.Generic.List<FormSystemAction> AutoFillActions { get; } = new System.Collections.Generic.List<FormSystemAction>();

        /// <summary>A new form creates the field's autofill keyword record from its value.</summary>
        public bool CreateAutoFillRecordOnCreate { get; set; }

        /// <summary>A blank value of the field's data type.</summary>
        public FieldValue CreateValue()
        {
            return new FieldValue(DataType);
        }

        /// <summary>The field's value in the context's instance; null when the instance holds none.</summary>
        public FieldValue GetFieldValueFromContext(FormContext context)
        {
            FieldValue value;
            return context.Instance != null && context.Instance.TryGetFieldValue(this, out value) ? value : null;
        }
    }
}
