namespace Meldanix.Common.Core
{
    public class AssemblyAndEndPoints
    {
    }
}
