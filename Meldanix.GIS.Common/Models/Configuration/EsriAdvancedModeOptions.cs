namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// The map window's buttons and content panes shown when a configuration is not in advanced
    /// mode with all options (in that mode every one is shown).
    /// </summary>
    public class EsriAdvancedModeOptions
    {
        public bool IsShowButton_SelectTool { get; set; }

        public bool IsShowButton_Identify { get; set; }

        public bool IsShowButton_MapSnapShot { get; set; }

        public bool IsShowButton_MapState { get; set; }

        public bool IsShowContent_BaseMap { get; set; }

        public bool IsShowContent_Configured { get; set; }

        public bool IsShowContent_DocumentType { get; set; }

        public bool IsShowContent_Portal { get; set; }

        public bool IsShowContent_WorkView { get; set; }
    }
}
