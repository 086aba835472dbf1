namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Data structure for one plugin specific parameter field.
    /// </summary>
    public interface IPluginParam
    {
        /// <summary>Name of the parameter, like "Meldanix.FileTypeNum".</summary>
        string ParamName { get; set; }

        /// <summary>Value of the parameter, like "8800"</summary>
        string ParamValue { get; set; }
    } // interface IPluginParam
} // namespace
