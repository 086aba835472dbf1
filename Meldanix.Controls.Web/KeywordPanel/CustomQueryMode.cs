namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// Used to pass configuration to the KeywordPanelCtrl.  Modes related to the KeywordPanelCtrl can also be selected
    /// using the KeywordPanelCtrl.Mode property.  
    /// </summary>
    /// <remarks>
    ///	Use the default constructor to obtain an instance of this class.  Setting an instance 
    ///	of this class to the KeywordPanelCtrl.Mode property puts the KeywordPanelCtrl into 
    ///	Custom Query Mode.
    ///	</remarks>
    public class CustomQueryMode : KeywordPanelMode
    {
        /// <summary>
        /// Used by KeywordPanelMode base class to initialize the UI for the Keyword panel.
        /// </summary>
        /// <param name="panel">The panel configuration to initialize.</param>
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            // Retrieval mode for a custom query; it keeps logic operators and turns off boolean
            // operators.
            panel.ForCustomQuery = true;
            panel.BoolOps = false;
            // Also marked for retrieval, so it can share the retrieval behaviour of the panel.
            panel.ForRetrieval = true;
            panel.LogicOps = true;
            panel.ShowCalendar = true;
        }
    }
}
