namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Factory of <see cref="IGeoAddressWorkviewAttributesDataAccess"/> object creation.
    /// </summary>
    public interface IGeoAddressWorkviewAttributesDataAccessFactory
    {
        /// <summary>
        /// Creates a <see cref="IGeoAddressWorkviewAttributesDataAccess"/> using the datasource of the provided <see cref="Session"/>
        /// </summary>
        /// <param name="session">The given session</param>
        /// <returns><see cref="IGeoAddressWorkviewAttributesDataAccess"/> with the datasource of the given session</returns>
        IGeoAddressWorkviewAttributesDataAccess Create(Session session);
    }
}
