namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Marks a client automation object that <see cref="AutomationHelper"/> builds for an
    /// application through its constructor taking the application.
    /// </summary>
    public interface IAutomation
    {
    }
}
