namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Specifies the type of template
    /// </summary>
    public enum TemplateType
    {
        /// <summary>
        /// Represents a Divisualizer Control Template
        /// </summary>
        ControlTemplate,

        /// <summary>
        /// Represents a Divisualizer Datasource Template
        /// </summary>
        DatasourceTemplate
    }
}
