namespace Meldanix.Common.Core
{
    /// <summary>
    /// The import an import step stands for, when it is not one of the known imports. Value chosen
    /// here: the stored code is not known.
    /// </summary>
    public enum ImportSetting : long
    {
        Unknown = -1,
    }
}
