/*
 * Sets up a keyword viewing panel like indexing, with limits and a calendar, but turns off
 * autofill, locking and all query operators.
 */
namespace Meldanix.Controls.Web.KeywordPanel
{
    public class ViewKeywordsMode : KeywordPanelMode
    {
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            panel.NullOps = false;
            panel.ShowCalendar = true;
            panel.BoolOps = false;
            panel.AllowLocking = false;
            panel.IndexingLimits = true;
            panel.AutofillKeysets = false;
            panel.LogicOps = false;
            panel.ForIndexing = true;
            panel.ForRetrieval = false;
            // Hides the invisible keywords that ReindexingMode shows.
            panel.DisplayInvisibleKeywords = false;
            panel.DisableDuplicate = false;
        }
    }
}
