namespace Meldanix.Workflow.PropertyBags
{
    /// <summary>
    /// The property bag transforms whose result type their transformer names.
    /// </summary>
    public static class PropertyBagTransformExtensions
    {
        /// <summary>
        /// The bag's contents as the XML text the transformer writes (what a suspended task or a
        /// document composition request carries as its scoped property bag).
        /// </summary>
        public static string Transform(this IPropertyBag propertyBag, IXmlPropertyBagTransform transformer)
        {
            return propertyBag.Transform<string>(transformer);
        }
    }
}
