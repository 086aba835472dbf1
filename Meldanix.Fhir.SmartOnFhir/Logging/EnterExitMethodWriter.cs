using Microsoft.Extensions.Logging;
using System;
using System.Globalization;

namespace Meldanix.Fhir.SmartOnFhir.Logging
{
    /// <summary>
    /// Class to log method entries and exits.
    /// </summary>
    internal class EnterExitMethodWriter : IDisposable
    {

        private readonly ILogger _logger;
        private readonly string _methodSignature;

        /// <summary>
        /// Constructor to initialize a new instance of the EnterExitMethodWriter class.
        /// </summary>
        ///  <param name="logger">The ILogger instance out of which the writer will write information</param>
        /// <param name="methodSignature">The signature/name associated with the method being logged</param>
        /// <param name="args">Optional list of the arguments passed to the method being logged</param>
        public EnterExitMethodWriter(ILogger logger, string methodSignature, params object[] args)
        {
            // Requires a logger and a non-blank signature that works as a composite format string
            // for args.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _methodSignature = methodSignature ?? throw new ArgumentNullException(nameof(methodSignature));

            // The null check above has already passed, so this only rejects empty or whitespace
            // signatures.
            if (methodSignature.IsNullOrWhiteSpace())
            {
                throw new ArgumentException("Argument is required.", nameof(methodSignature));
            }

            // Log the 'enter' message using the format string and whatever arguments were specified externally
            _logger.LogEnter(methodSignature, args);

            // Update the internal method signature currently stored using the format string and whatever arguments were specified externally
            _methodSignature = string.Format(CultureInfo.InvariantCulture, methodSignature, args);
        }

        /// <summary>
        /// The return value of the method being tracked.
        /// </summary>
        public string ReturnValue { get; set; }

        /// <summary>
        /// Convenience method to set the return value and return the object being set.
        /// </summary>
        /// <typeparam name="T">The type of the return object.</typeparam>
        /// <param name="obj">The object being set as the return value for the method.</param>
        /// <returns>The object being set as a return value.</returns>
        public T SetReturn<T>(T obj)
        {
            // A null object is recorded by its type name, so the exit log still shows a return.
            ReturnValue = obj?.ToString() ?? typeof(T).Name;
            return obj;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag means the exit line is written at most once, even if Dispose is
            // called again.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Log the 'exit' message
                    if (ReturnValue.IsNullOrWhiteSpace())
                    {
                        _logger.LogExit(_methodSignature);
                    }
                    else
                    {
                        // The formatted signature is passed as an argument, so any braces in it
                        // are not read as placeholders.
                        _logger.LogExit("{0}, return {1}", _methodSignature, ReturnValue);
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support
    }
}
