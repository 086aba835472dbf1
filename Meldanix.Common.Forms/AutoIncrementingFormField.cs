namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A field whose value the system numbers (stored with field type 3, see
    /// <see cref="FormsFieldType.AutoIncrementing"/>).
    /// </summary>
    public class AutoIncrementingFormField : FormField
    {
    }
}
