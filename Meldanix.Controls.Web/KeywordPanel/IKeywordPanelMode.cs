namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// Represents a mode that configures a keyword panel.
    /// </summary>
    public interface IKeywordPanelMode
    {
        /// <summary>
        /// Initializes the specified panel configuration.
        /// </summary>
        /// <param name="panel">The panel configuration.</param>
        void Initialize(KeywordPanelConfiguration panel);
    }
}
