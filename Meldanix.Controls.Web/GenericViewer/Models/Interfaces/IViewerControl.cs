namespace Meldanix.Controls.Web.GenericViewer.Models.Interfaces
{
   /// <summary>
    /// Represents the server control that renders the generic viewer.
    /// </summary>
    /// <typeparam name="T">The type of model used in rendering.</typeparam>
    public interface IViewerControl<T> where T : IViewerModel
    {
        /// <summary>
        /// Gets or sets the viewer model.
        /// </summary>
        /// <value>The viewer model.</value>
        T ViewerModel { get; set; }
    }
}
