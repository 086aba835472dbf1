namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// Holds the layer that the core is managing
    /// </summary>
    public class SelectedLayer
    {
        public SelectedLayer() { }

        /// <summary>
        /// Sets only the layer name; the parameterless constructor leaves Name null.
        /// </summary>
        public SelectedLayer(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Name of the layer
        /// </summary>
        public string Name { get; set; }
    }
}
