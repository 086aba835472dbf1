namespace Meldanix.Common.Core
{
    public enum TestVariableSource
    {
        Resource,
        Unknown,
        Client,
    }
}
