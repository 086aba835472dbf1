/*
 * Wraps one value so that each read and write happens under its own lock; it starts at the type's
 * default value.
 */
namespace Meldanix.Core.ERS
{
  public class LockableField<T>
  {
    private T _field;
    private readonly object _sync = new object();

    public LockableField()
    {
      _field = default(T);
    }

    public T Value
    {
      get
      {
        lock (_sync)
        {
          return _field;
        }
      }

      set
      {
        lock (_sync)
        {
          _field = value;
        }
      }
    }
  }
}
