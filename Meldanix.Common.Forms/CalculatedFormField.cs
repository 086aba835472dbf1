namespace Meldanix.Common.Forms
{
    public class CalculatedFormField : FormFieldBase
    {
        /// <summary>The expression the field's value is calculated by.</summary>
        public CalculatedExpression Expression { get; set; }

        public FieldDataType DataType { get; set; }
    }
}
