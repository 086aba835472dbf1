/*
 * Turns on the workview keyset for retrieval, with calendar and null, boolean and logic operators;
 * other settings stay unchanged.
 */
namespace Meldanix.Controls.Web.KeywordPanel
{
    public class WorkviewMode : KeywordPanelMode
    {
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            panel.WorkView = true;
            panel.ShowCalendar = true;
            panel.NullOps = true;
            panel.BoolOps = true;
            panel.LogicOps = true;
            panel.ForRetrieval = true;
        }
    }
}
