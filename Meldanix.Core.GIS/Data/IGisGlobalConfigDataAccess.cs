namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Reads GIS global configs
    /// </summary>
    public interface IGisGlobalConfigDataAccess
    {
        /// <summary>
        /// Gets the GIS global config
        /// </summary>
        /// <returns>The <see cref="GisGlobalConfig"/></returns>
        GisGlobalConfig GetGisGlobalConfig();
    }
}
