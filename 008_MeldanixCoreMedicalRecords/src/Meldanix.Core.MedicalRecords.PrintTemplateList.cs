namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;

    /// <summary>
    /// A collection of <see cref="PrintTemplate"/>.
    /// </summary>
    public class PrintTemplateList : DataObjectList<PrintTemplate>
    {
    }
}
