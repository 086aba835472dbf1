/*
 * Retrieval mode changes no setting, leaving the panel's existing values in place.
 */
namespace Meldanix.Controls.Web.KeywordPanel
{
    public class RetrievalMode : KeywordPanelMode
    {
        protected override void InitializePanel(KeywordPanelConfiguration panel) {}
    }
}
