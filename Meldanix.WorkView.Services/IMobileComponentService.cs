namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Reads the properties of a mobile component.
    /// </summary>
    public interface IMobileComponentService
    {
        string GetComponentPropertyFromComponentAndComponentProperty(string dataSourceName, ComponentProperty componentProperty, long mobileComponentId);
        long GetClassIdFromComponent(string dataSourceName, long mobileComponentId);
    }
}
