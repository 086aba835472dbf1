/*
 * Typed long identifier whose type parameter only keeps IDs of different T apart. A default
 * instance is uninitialized, so Value and ToString throw on it.
 */
using System;


namespace BRARENEX.Interop.Utilities
{
  public struct InternalID<T> : IEquatable<InternalID<T>>
  {
    private bool _initalized;
    private long _value;
    
    public long Value
    {
      get
      {
        if (!_initalized) { throw new InvalidOperationException(); }
        return _value;
      } 
    }

    public InternalID(long value)
    {
      _initalized = true;
      _value = value;
    }

    public override string ToString()
    {
      return this.Value.ToString();
    }

    /// <summary>
    /// Uninitialized sides never compare equal, so default == default is false, and both Equals
    /// overloads follow the same rule.
    /// </summary>
    public static bool operator ==(InternalID<T> lhs, InternalID<T> rhs)
    {
      return (lhs._initalized && rhs._initalized && lhs._value == rhs._value);
    }

    public static bool operator !=(InternalID<T> lhs, InternalID<T> rhs)
    {
      return !(lhs == rhs);
    }

    public override bool Equals(object obj)
    {
      return obj != null && obj is InternalID<T> && this.Equals((InternalID<T>)obj);
    }

    public bool Equals(InternalID<T> obj)
    {
      return this == obj;
    }

    /// <summary>
    /// Mixing in the flag separates default, which hashes to 0, from new InternalID&lt;T&gt;(0),
    /// which hashes to 1.
    /// </summary>
    public override int GetHashCode()
    {
      return _value.GetHashCode() ^ _initalized.GetHashCode();
    }

  }
}
