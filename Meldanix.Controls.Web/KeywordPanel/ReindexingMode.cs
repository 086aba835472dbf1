/*
 * Sets up a reindexing panel: indexing with limits, autofill, auto-shown MIKGs and calendar,
 * without locking or query operators.
 */
namespace Meldanix.Controls.Web.KeywordPanel
{
    public class ReindexingMode : KeywordPanelMode
    {
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            panel.AllowLocking = false;
            panel.AutofillKeysets = true;
            panel.AutoShowMIKGs = true;
            panel.BoolOps = false;
            // Unlike ViewKeywordsMode, invisible keywords are shown.
            panel.DisplayInvisibleKeywords = true;
            panel.ForIndexing = true;
            panel.ForRetrieval = false;
            panel.IndexingLimits = true;
            panel.LogicOps = false;
            panel.NullOps = false;
            panel.ShowCalendar = true;
        }
    }
}
