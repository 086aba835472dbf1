namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    /// <summary>
    /// UserOptions bitmasked
    /// </summary>
    public enum UserOption : long
    {
        /// <summary>
        /// Have the thumbnail pane be collapsed
        /// </summary>
        ThumbnailsCollapsed = 1,

        /// <summary>
        /// Suppress blank pages based on the setting configured on the system
        /// </summary>
        SuppressBlankPages = 2
    }

    /// <summary>
    /// Indicates the mode to be used by the image viewer if the related page
    /// selection methods are used
    /// </summary>
    public enum PageSelectionMode
    {
        /// <summary>
        /// Behavior related to page selection methods will only apply to the 
        /// currently active page
        /// </summary>
        Current,
        /// <summary>
        /// Behavior related to page selection methods will apply to all pages
        /// </summary>
        All,
        /// <summary>
        /// Behavior related to page selection methods will only apply to the 
        /// first page
        /// </summary>
        First,
        AllPages = All,
        FirstPage = First,
    }

    /// <summary>
    /// How pages are scaled to fit the viewer area.
    /// </summary>
    public enum DocumentViewMode
    {
        //Fit viewer displays to machine and peripherals
        None,

        //Images will be scaled to 100%  (scale factor of 1.0)
        ActualSize,

        //Width of images will be scaled to be shown across the
        //width of the viewer
        FitWidth,

        //The height and width of the images will resized proportionally
        //to where the entire image is shown within the viewer
        FitWindow,

        //The height of the images will be resized proportionally in order
        //for the images to be displayed with the same height as the viewer
        FitHeight,

        //Pixel level funkiness for defining custom viewing regions.
        FitRectangle
    }
}
