namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// The QA card group component's properties (the component type's flids). It holds child components;
    /// no code names a property of its own.
    /// </summary>
    public enum OBAQACardGroupProperties
    {
    }
}
