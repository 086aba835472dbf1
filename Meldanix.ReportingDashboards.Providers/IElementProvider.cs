namespace Meldanix.ReportingDashboards.Providers
{
    using Meldanix.Public;

    /// <summary>
    /// Defines a service to consrruct IElements.  
    /// IElements are a wrapper around the MeldanixElement object constructed with Type and Name defaults that are automatically intialized.
    /// </summary>
    public interface IElementProvider
    {
        /// <summary>
        /// Construct an IElement.
        /// Type is initialzed to "Element".
        /// </summary>
        /// <returns>IElement.</returns>
        IElement ConstructElement();

        /// <summary>
        /// Construct an IElement.
        /// Type is initialzed to "Element".
        /// </summary>
        /// <param name="name">The name of the element.</param>
        /// <returns>IElement.</returns>
        IElement ConstructElement(string name);

        /// <summary>
        /// Construct an IElementList.
        /// Type attibute on entries is initialized to "Element"
        /// </summary>
        /// <returns>IElementList.</returns>
        IElementList ConstructElementList();

        /// <summary>
        /// Construct an IElementList.
        /// Type attibute on entries is initialized to the value of <paramref name="type"/>.
        /// </summary>
        /// <param name="type">Type that the entries should be created.</param>
        /// <returns>IElementList.</returns>
        IElementList ConstructElementList(string type);
    }
}
