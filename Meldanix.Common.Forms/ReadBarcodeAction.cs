namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A system action that reads a barcode into the form.
    /// </summary>
    public class ReadBarcodeAction : FormSystemAction
    {
        /// <summary>The key of the control (a button) that runs the action.</summary>
        public string ActionSourceControlId { get; set; }
    }
}
