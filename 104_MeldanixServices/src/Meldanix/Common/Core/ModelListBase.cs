namespace Meldanix.Common.Core
{
    public class ModelListBase<T>
    {
    }
}
