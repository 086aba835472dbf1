namespace Meldanix.WorkView
{
    /// <summary>
    /// Base interface for all strongly-typed model objects for WorkView resources, attributes, etc.
    /// </summary>
    public partial interface IWVModelBase : System.ICloneable
    {
        /// <summary>
        /// This restates ICloneable.Clone so the model contract lists it.
        /// </summary>
        object Clone();

        /// <summary>
        /// Converts this model to a JSON string.
        /// </summary>
        /// <returns>A JSON string.</returns>
        string ToJSON();
    }
}
