namespace Meldanix.Common.Core
{
    public interface IAutoNameable
    {
    }
}
