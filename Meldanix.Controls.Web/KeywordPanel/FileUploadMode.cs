namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// Used to pass configuration to the KeywordPanelCtrl.  Modes related to the KeywordPanelCtrl can also be selected
    /// using the KeywordPanelCtrl.Mode property.  
    /// </summary>
    /// <remarks>
    ///	Use the default constructor to obtain an instance of this class.  Setting an instance 
    ///	of this class to the KeywordPanelCtrl.Mode property puts the KeywordPanelCtrl into 
    ///	File Upload Mode.	
    /// </remarks>
    public class FileUploadMode : KeywordPanelMode
    {
        /// <summary>
        /// Used by KeywordPanelMode base class to initialize the UI for the Keyword panel.
        /// </summary>
        /// <param name="panel">The panel configuration to initialize.</param>
        protected override void InitializePanel(KeywordPanelConfiguration panel)
        {
            // Same as indexing mode without keyword locking and the null operator setting, which
            // keep their defaults here.
            panel.AutofillKeysets = true;
            panel.AutoShowMIKGs = true;
            panel.BoolOps = false;
            panel.DisplayInvisibleKeywords = true;
            panel.ForIndexing = true;
            // Indexing and retrieval are exclusive here, so the panel collects values and does not
            // search.
            panel.ForRetrieval = false;
            panel.IndexingLimits = true;
            panel.LogicOps = false;
            panel.ShowCalendar = true;			
        }
    }
}
