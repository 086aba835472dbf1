namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Container interface
    /// </summary>
    public interface IContainer : IBase
    {
        /// <summary>
        /// Gets or sets the container items.
        /// </summary>
        /// <value>The items.</value>
        object Items { get; set; }

        /// <summary>
        /// Gets or sets the container return code, (<see cref="SearchAdapterReturnCode.Container"/>, <see cref="SearchAdapterReturnCode.LastContainer"/>, or <see cref="SearchAdapterReturnCode.ContinueContainer"/>)<br/>
        /// Should not use <see cref="SearchAdapterReturnCode.Item"/>.
        /// </summary>
        /// <value>The return code.</value>
        SearchAdapterReturnCode  ReturnCode { get; set; }
    }
}
