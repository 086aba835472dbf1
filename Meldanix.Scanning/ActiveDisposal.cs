using System;

namespace Meldanix.Scanning
{
    /// <summary>
    /// A type that runs a callback upon disposal.
    /// </summary>
    /// <remarks>
    /// This type is good for encapsulating "active actions" like setting process state,
    /// since the compiler is not (apparently) able to statically analyze the transfer of this ownership.
    /// </remarks>
    public struct ActiveDisposal : IDisposable
    {
        /// <summary>
        /// The callback to perform upon disposal.
        /// </summary>
        private Action _disposal;

        /// <summary>
        /// Create an instance of this class
        /// </summary>
        /// <param name="disposal">The callback to perform upon disposal.</param>
        public ActiveDisposal(Action disposal)
        {
            // We don't want to be strict here because there's no currently identified use-case
            // of returning a "noop" active disposal.
            _disposal = disposal;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Clearing the action makes a second dispose of the same copy do nothing. Because this
            // is a struct, a separate copy still holds the action and would run it again.
            _disposal?.Invoke();
            _disposal = null;
        }
    }
}
