using System;
using System.Globalization;
using System.Reflection;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    /// <summary>
    /// Represents a default implementation of the <see cref="EventExecutionContext"/>.
    /// </summary>
    internal class DefaultEventExecutionContext : EventExecutionContext
    {
        private readonly DefaultHandlerFactory _handlerFactory;
        private readonly DefaultEventExecutorFactory _eventExecutorFactory;
        private readonly DefaultApplicationFactory _applicationFactory;

        private DefaultHandlerFactory HandlerFactory => _handlerFactory;

        private DefaultEventExecutorFactory EventExecutorFactory => _eventExecutorFactory;

        private DefaultApplicationFactory ApplicationFactory => _applicationFactory;

        private bool IsDisposed { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultEventExecutionContext"/> class.
        /// </summary>
        /// <param name="builder">The builder.</param>
        public DefaultEventExecutionContext(Builder builder) : base()
        {
            // The null-forgiving operators assume the builder sets all three factories; a null one
            // fails only when it is first used.
            _handlerFactory = builder.HandlerFactory!;
            _eventExecutorFactory = builder.EventExecutorFactory!;
            _applicationFactory = builder.ApplicationFactory!;
        }

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if the method call comes from a Dispose method (its value is <see langword="false"/> if it comes from a finalizer); otherwise, <see langword="false"/>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The base dispose runs first, before the IsDisposed check, so it runs on every call.
            base.Dispose(disposing);

            if (IsDisposed)
            {
                return;
            }
            
            ReleaseApplication();

            IsDisposed = true;
        }

        /// <summary>
        /// Binds the specified handler to the current instance.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="name">The name identifier.</param>
        public override void BindHandler(AssemblyName assemblyName, string name)
        {
            Handler? handler = null;

            // The type is resolved outside the try; a resolve failure leaves the current handler
            // bound.
            var handlerType = HandlerFactory.GetHandlerType(assemblyName, name);

            try
            {
                handler = HandlerFactory.CreateHandler(handlerType);

                this.Handler = handler;
                HandlerType = handlerType;
            }
            catch
            {
                // If creation fails, the handler and its type are both cleared, so the context
                // never holds half a binding.
                DisposeUtility.MaybeDispose(handler);
                this.Handler = null;
                HandlerType = null;
                throw;
            }

            base.BindHandler(assemblyName, name);
        }

        /// <summary>
        /// Binds the specified <see cref="SessionID"/> instance to the current instance.
        /// </summary>
        /// <param name="sessionID">The session identifier.</param>
        public override void BindSessionID(SessionID sessionID)
        {
            BindApplication(sessionID);
            
            base.BindSessionID(sessionID);
        }
        
        /// <summary>
        /// Releases the <see cref="SessionID"/> that the current instance corresponds to.
        /// </summary>
        public override void ReleaseSessionID()
        {
            ReleaseApplication();

            base.ReleaseSessionID();
        }

        /// <summary>
        /// Updates the <see cref="SessionID"/> that the current instance corresponds to with the specified <see cref="SessionID"/>.
        /// </summary>
        /// <param name="sessionID">The <see cref="SessionID"/> instance.</param>
        public override void UpdateSessionID(SessionID sessionID)
        {
            // The old application is released before the new session is bound, so one context
            // never holds two applications.
            ReleaseSessionID();
            BindSessionID(sessionID);
        }

        private void BindApplication(SessionID sessionID)
        {
            this.Application = ApplicationFactory.CreateApplication(sessionID, this.RuntimeContextID);
            this.Application.Diagnostics.Level = ConvertToDiagnosticLevel(DiagnosticLevel);

            // Saves the application's current scoped settings on a stack before the context's own
            // overrides replace them.
            this.ScopedConfigurationObjects.Push(new(this.Application.Configuration.ScopedConfigurationItems, this.Application.Configuration.ScopedConnectionStrings));

            this.Application.Configuration.ScopedConfigurationItems = ConvertToConfigurationItemCollection(ScopedConfigurationItems);
            this.Application.Configuration.ScopedConnectionStrings = ConvertToConnectionStringCollection(ScopedConnectionStrings);
        }

        private void ReleaseApplication()
        {
            if (this.Application != null)
            {
                // The settings saved at bind are put back here unless a run already restored them.
                if (this.ScopedConfigurationObjects.Count > 0)
                {
                    var saved = this.ScopedConfigurationObjects.Pop();
                    this.Application.Configuration.ScopedConfigurationItems = saved.ConfigurationItems;
                    this.Application.Configuration.ScopedConnectionStrings = saved.ConnectionStrings;
                }

                ApplicationFactory.ReleaseApplication(this.Application, this.RuntimeContextID);
            }

            // Set to null even if no application was bound, so a second release does nothing.
            this.Application = null;
        }

        /// <summary>
        /// Creates the event executor.
        /// </summary>
        protected override EventExecutor CreateEventExecutor()
        {
            EventExecutor? eventExecutor = null;

            try
            {
                eventExecutor = EventExecutorFactory.CreateExecutor(ExecutorName);

                // The factory returns null for an unknown executor name; that becomes an exception
                // naming the executor.
                if (eventExecutor == null)
                {
                    throw new InvalidOperationException(string.Format(
                        CultureInfo.CurrentCulture,
                        "Failed to create EventExecutor: {0}",
                        ExecutorName));
                }

                return eventExecutor;
            }
            catch
            {
                DisposeUtility.MaybeDispose(eventExecutor);
                throw;
            }
        }

        #region Builder

        /// <summary>
        /// Represents a builder of <see cref="DefaultEventExecutionContext"/> instances.
        /// </summary>
        public new class Builder : Utilities.Builder<DefaultEventExecutionContext>
        {
            /// <summary>
            /// Gets or sets the handler factory.
            /// </summary>
            public DefaultHandlerFactory? HandlerFactory { get; set; }

            /// <summary>
            /// Gets or sets the event executor factory.
            /// </summary>
            public DefaultEventExecutorFactory? EventExecutorFactory { get; set; }

            /// <summary>
            /// Gets or sets the application factory.
            /// </summary>
            public DefaultApplicationFactory? ApplicationFactory { get; set; }

            /// <summary>
            /// Builds the <see cref="DefaultEventExecutionContext" />.
            /// </summary>
            /// <returns>The event execution context.</returns>
            public override DefaultEventExecutionContext Build()
            {
                return new DefaultEventExecutionContext(this);
            }
        }

        #endregion
    }
}
