namespace Meldanix.Common.Core.ExtensionMethods
{
    public class ResourceDescription
    {
    }
}
