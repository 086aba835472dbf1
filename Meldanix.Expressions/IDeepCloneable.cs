namespace Meldanix.Expressions
{
    /// <summary>
    /// An object that copies itself with all it holds.
    /// </summary>
    public interface IDeepCloneable<out T>
    {
        T DeepClone();
    }
}
