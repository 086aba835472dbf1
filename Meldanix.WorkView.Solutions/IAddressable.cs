using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// Interface for pieces of data that will have a <see cref="DataAddress"/>.
    /// </summary>
    public interface IAddressable
    {
        /// <summary>
        /// The address to be used for pieces of data.
        /// </summary>
        string DataAddress { get; }
    }
}
