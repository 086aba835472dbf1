namespace Meldanix.Controls.Web.BriskSelect

{

    /// <summary>

    /// The visual orientation of a paired list box control.

    /// </summary>

    public enum PairedListBoxOrientation

    {

        /// <summary>

        /// The horizontal orientation indicates that items will be displayed next to each other, and moved left and right.

        /// </summary>

        Horizontal,



        /// <summary>

        /// The vertical orientation indicates that items will be displayed on top of one another, and moved up and down.

        /// </summary>

        Vertical

    };

}
