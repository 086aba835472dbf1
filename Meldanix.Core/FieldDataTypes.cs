namespace Meldanix.Core
{
    /// <summary>
    /// Data type codes of a statement field (StatementField.FieldDataType), as
    /// StatementField.SetDataTypeString stores them: STRING 0, CURRENCY 1, DATE 2, NUMBER 3,
    /// RATE1 4, RATE2 5. none marks a missing field.
    /// </summary>
    public enum FieldDataTypes
    {
        none = -1,
        text = 0,
        currency = 1,
        dateTime = 2,
        integer = 3,
        float32 = 4,
        dblFloat = 5
    }
}
