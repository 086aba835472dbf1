namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// The configuration data of one flex control; its class names the control with ControlSelectorAttribute and is serialized as the control's data.
    /// </summary>
    public interface IControlConfigurationData
    {
    }
}
