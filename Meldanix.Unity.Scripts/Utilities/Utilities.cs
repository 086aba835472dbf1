/*
 * Shared helpers for the scripting runtime. AssemblyNameEqualityComparer treats assembly names as
 * equal when their full display names match, Builder<TObject> is the base for objects that
 * assemble a reference-type result, and DisposeUtility offers null-tolerant disposal.
 * ImmortalMarshalByRefObject gives remoting objects a lease that never expires, so they stay
 * reachable until Dispose or the finalizer disconnects them. LockContext ties Monitor.Enter to
 * construction and Monitor.Exit to disposal so that a using block scopes a lock, and LongID wraps
 * an Int64 identifier with parsing, comparison, formatting and IConvertible forwarding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;

namespace Meldanix.Unity.Scripts.Utilities
{
    internal class AssemblyNameEqualityComparer : EqualityComparer<AssemblyName>
    {
        /// <summary>
        /// Two nulls are equal and exactly one null is unequal (the XOR test). Otherwise the
        /// FullName strings decide, so names that differ only in version, culture or public key
        /// token are unequal.
        /// </summary>
        public override bool Equals(AssemblyName x, AssemblyName y)
        {
            if ((x == null) && (y == null))
            {
                return true;
            }

            if ((x == null) ^ (y == null))
            {
                return false;
            }

            return String.Equals(x.FullName, y.FullName, StringComparison.InvariantCulture);
        }


        /// <summary>
        /// Hashes the same FullName string that Equals compares.
        /// </summary>
        public override int GetHashCode(AssemblyName obj)
        {
            return obj.FullName.GetHashCode();
        }
    }

    /// <summary>
    /// Subclasses supply Build. PostBuildConfiguration is an empty hook that nothing here calls, so
    /// a subclass that needs it must call it from its own Build.
    /// </summary>
    internal abstract class Builder<TObject> where TObject : class
    {
        public abstract TObject Build();


        protected virtual void PostBuildConfiguration(TObject value)
        {
        }
    }


    internal static class DisposeUtility
    {
        /// <summary>
        /// Null is ignored; otherwise Dispose is called once. Arguments whose compile-time type is
        /// IDisposable bind to this overload rather than the Object one.
        /// </summary>
        public static void MaybeDispose(IDisposable disposable)
        {
            if (disposable == null)
            {
                return;
            }

            disposable.Dispose();
        }


        /// <summary>
        /// Disposes only when the runtime type implements IDisposable; null fails the is test and
        /// is ignored.
        /// </summary>
        public static void MaybeDispose(Object value)
        {
            if (!(value is IDisposable))
            {
                return;
            }

            ((IDisposable) value).Dispose();
        }


        /// <summary>
        /// A null sequence is ignored; otherwise each element is disposed in enumeration order.
        /// </summary>
        public static void MaybeDispose(IEnumerable<IDisposable> disposables)
        {
            if (disposables == null)
            {
                return;
            }

            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }
        }


        /// <summary>
        /// Has no effect on its argument, which is neither disposed nor kept.
        /// </summary>
        public static void DoNotDispose(Object instance)
        {
        }
    }


    /// <summary>
    /// Base class for objects reached from other AppDomains through .NET Remoting.
    /// </summary>
    internal class ImmortalMarshalByRefObject : MarshalByRefObject, IDisposable
    {
        public bool IsDisconnected { get; private set; }


        /// <summary>
        /// Runs Dispose(false) so an object that was never disposed is still disconnected.
        /// Exceptions are swallowed because one escaping a finalizer ends the process.
        /// </summary>
        ~ImmortalMarshalByRefObject()
        {
            try
            {
                Dispose(false);
            }
            catch // Any finalizer exceptions are ignored for safety.
            {
                // Intentially omitted.
            }
        }


        /// <summary>
        /// Disconnects this object from remoting so proxies held in other AppDomains can no longer
        /// reach it, then sets IsDisconnected. Subclasses such as ApplicationConfigurationAccess
        /// inherit this step.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            RemotingServices.Disconnect(this);
            IsDisconnected = true;
        }


        /// <summary>
        /// Because the lease never expires, remoting keeps the object alive until Dispose
        /// disconnects it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null; // infinite lifetime lease
        }

        /// <summary>
        /// Suppressing finalization after Dispose(true) keeps the finalizer from calling Disconnect
        /// a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// Scopes a Monitor lock to an object's lifetime: using (new LockContext(token)) { ... } holds
    /// the lock on token for the whole block.
    /// </summary>
    internal class LockContext : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LockContext"/> class.
        /// </summary>
        /// <param name="lockToken">The lock token.</param>
        public LockContext(Object lockToken)
        {
            _lockToken = lockToken;
            // The ref overload sets _isLockHeld to true only once the lock is actually taken, even
            // if an exception follows, so Dispose knows whether an Exit is owed.
            Monitor.Enter(LockToken, ref _isLockHeld);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="LockContext"/>
        /// is reclaimed by garbage collection.
        /// </summary>
        ~LockContext()
        {
            try
            {
                Dispose(false);
            }
            catch // Any finalizer exceptions are ignored for safety.
            {
                // Intentially omitted.
            }
        }


        /// <summary>
        /// Exits only when the lock is held and then clears the flag, so a second Dispose does not
        /// call Monitor.Exit again. Monitor requires Exit on the thread that entered, so the normal
        /// path is disposal on the locking thread.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsLockHeld)
            {
                Monitor.Exit(LockToken);
            }

            IsLockHeld = false;
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Implementation

        private readonly Object _lockToken; // Lock token.
        private Boolean _isLockHeld; // Flag indicating lock was taken.

        /// <summary>
        /// Gets the <see cref="Object"/>, supplied to the constructor, used as
        /// the lock token.
        /// </summary>
        private Object LockToken
        {
            get
            {
                return _lockToken;
            }
        }


        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> value indicating whether the lock is held.
        /// </summary>
        private Boolean IsLockHeld
        {
            get
            {
                return _isLockHeld;
            }
            set
            {
                _isLockHeld = value;
            }
        }

        #endregion
    }


    /// <summary>
    /// An immutable Int64 identifier that compares, hashes, formats and converts exactly as its
    /// wrapped value does.
    /// </summary>
    [Serializable]
    internal struct LongID : IComparable, IFormattable, IConvertible, IComparable<LongID>, IEquatable<LongID>
    {
        public const Int64 MinValue = 0;
        /// <summary>
        /// Equal to Int64.MaxValue.
        /// </summary>
        public const Int64 MaxValue = 9223372036854775807;


        public LongID(Int64 value)
        {
            _value = value;
        }


        /// <summary>
        /// Each Parse overload passes straight to the matching Int64.Parse, so it throws that
        /// method's FormatException, OverflowException or ArgumentNullException.
        /// </summary>
        public static LongID Parse(String value)
        {
            return new LongID(Int64.Parse(value));
        }


        public static LongID Parse(String value, NumberStyles style)
        {
            return new LongID(Int64.Parse(value, style));
        }


        public static LongID Parse(String value, IFormatProvider provider)
        {
            return new LongID(Int64.Parse(value, provider));
        }


        public static LongID Parse(String value, NumberStyles style, IFormatProvider provider)
        {
            return new LongID(Int64.Parse(value, style, provider));
        }


        /// <summary>
        /// On failure the result is default(LongID), whose value is 0. For example "12x" returns
        /// false with 0, and "42" returns true with 42.
        /// </summary>
        public static Boolean TryParse(String value, out LongID result)
        {
            Int64 id;
            Boolean conversionSucceeded = Int64.TryParse(value, out id);
            result = conversionSucceeded ? new LongID(id) : default(LongID);
            return conversionSucceeded;
        }


        public static Boolean TryParse(String value, NumberStyles style, IFormatProvider provider, out LongID result)
        {
            Int64 id;
            Boolean conversionSucceeded = Int64.TryParse(value, style, provider, out id);
            result = conversionSucceeded ? new LongID(id) : default(LongID);
            return conversionSucceeded;
        }


        /// <summary>
        /// Only a boxed LongID can be equal: new LongID(5).Equals((object)5L) is false, because a
        /// boxed Int64 fails the is test.
        /// </summary>
        public override Boolean Equals(Object other)
        {
            return (other is LongID) && Equals((LongID) other);
        }


        /// <summary>
        /// Uses the Int64 hash, which agrees with operator ==, since both look only at the wrapped
        /// value.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return Value.GetHashCode();
        }


        public override String ToString()
        {
            return Value.ToString();
        }


        /// <summary>
        /// A null argument fails the unboxing with a NullReferenceException.
        /// </summary>
        public Int32 CompareTo(Object other)
        {
            Int64 otherID = ((LongID) other).Value; // Will throw InvalidCastException.
            return Value.CompareTo(otherID);
        }


        public String ToString(String format, IFormatProvider formatProvider)
        {
            return Value.ToString(format, formatProvider);
        }


        TypeCode IConvertible.GetTypeCode()
        {
            // Each IConvertible member views Value through Int64's IConvertible and forwards the
            // call, so Int64's range rules apply; for example ToInt32 on 3000000000 throws
            // OverflowException.
            IConvertible convertible = Value;
            return convertible.GetTypeCode();
        }


        Boolean IConvertible.ToBoolean(IFormatProvider provider)
        {
            // Nonzero converts to true and zero to false.
            IConvertible convertible = Value;
            return convertible.ToBoolean(provider);
        }


        Byte IConvertible.ToByte(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToByte(provider);
        }


        Char IConvertible.ToChar(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToChar(provider);
        }


        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            // Int64 has no DateTime conversion, so this throws InvalidCastException.
            return convertible.ToDateTime(provider);
        }


        Decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToDecimal(provider);
        }


        Double IConvertible.ToDouble(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToDouble(provider);
        }


        Int16 IConvertible.ToInt16(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToInt16(provider);
        }


        Int32 IConvertible.ToInt32(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToInt32(provider);
        }


        Int64 IConvertible.ToInt64(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToInt64(provider);
        }


        SByte IConvertible.ToSByte(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToSByte(provider);
        }


        Single IConvertible.ToSingle(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToSingle(provider);
        }


        String IConvertible.ToString(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToString(provider);
        }


        Object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToType(conversionType, provider);
        }


        UInt16 IConvertible.ToUInt16(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToUInt16(provider);
        }


        UInt32 IConvertible.ToUInt32(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToUInt32(provider);
        }


        UInt64 IConvertible.ToUInt64(IFormatProvider provider)
        {
            IConvertible convertible = Value;
            return convertible.ToUInt64(provider);
        }


        public Int32 CompareTo(LongID other)
        {
            return Value.CompareTo(other.Value);
        }


        public Boolean Equals(LongID other)
        {
            // Delegates to operator ==, which compares the wrapped values.
            return this == other;
        }


        public static Boolean operator ==(LongID value, LongID other)
        {
            return value.Value == other.Value;
        }


        public static Boolean operator !=(LongID value, LongID other)
        {
            return !(value == other);
        }


        /// <summary>
        /// Conversion from long is explicit while conversion to long is implicit. A LongID can
        /// therefore go wherever a long is expected, but turning a raw long into an ID needs a
        /// visible cast.
        /// </summary>
        public static explicit operator LongID(long id)
        {
            return new LongID(id);
        }


        public static implicit operator long(LongID id)
        {
            return id.Value;
        }


        /// <summary>
        /// Gets the underlying value.
        /// </summary>
        private Int64 Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Readonly, so a LongID never changes after construction.
        /// </summary>
        private readonly Int64 _value;
    }
}
