/*
 * Declares a persistent stack whose Clear, Push and Pop return a stack instead of changing this
 * one.
 */
using System.Collections.Generic;

namespace System.Collections.Immutable
{
    [Obsolete("Should only be used by Meldanix.Logging")]
    public interface IImmutableStack<T> : IEnumerable<T>
    {
        bool IsEmpty { get; }

        IImmutableStack<T> Clear();

        IImmutableStack<T> Push(T value);

        IImmutableStack<T> Pop();

        T Peek();
    }
}
