namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// Used to pass configuration to the KeywordPanelCtrl.  Modes related to the KeywordPanelCtrl can also be selected
    /// using the KeywordPanelCtrl.Mode property.  
    /// </summary>
    /// <remarks>
    ///	Use the default constructor to obtain an instance of this class.  Setting an instance 
    ///	of this class to the KeywordPanelCtrl.Mode property puts the KeywordPanelCtrl into 
    ///	Indexing Mode.
    /// </remarks>	
    public class IndexingMode : KeywordPanelMode
    {
        /// <summary>
        /// Used by KeywordPanelMode base class to initialize the UI for the Keyword panel.
        /// </summary>
        /// <param name="panel">The panel configuration to initialize.</param>
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            // Only this mode turns on keyword locking.
            panel.AllowLocking = true;
            panel.AutofillKeysets = true;
            panel.AutoShowMIKGs = true;
            panel.BoolOps = false;
            panel.DisplayInvisibleKeywords = true;
            panel.ForIndexing = true;
            panel.ForRetrieval = false;
            panel.IndexingLimits = true;
            panel.LogicOps = false;
            // Null operators are turned off explicitly, together with boolean and logic operators,
            // because indexing assigns values and does not compare them.
            panel.NullOps = false;
            panel.ShowCalendar = true;			
        }
    }
}
