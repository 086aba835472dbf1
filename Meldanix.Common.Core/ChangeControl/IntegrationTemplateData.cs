namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// One form template of an integration (a ufintegrationdefinition row whose form is active).
    /// </summary>
    public class IntegrationTemplateData {
        /// <summary>The integration definition number (ufintdefnum).</summary>
        public long ID { get; set; }
        /// <summary>The form the definition integrates (ufformnum).</summary>
        public long FormId { get; set; }
        /// <summary>The form's name; set only for a form whose data source type no longer supports integrations.</summary>
        public string FormName { get; set; }
    }
}
