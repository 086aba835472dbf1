using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Provides a mechanism for lazy-loading Unity Automation objects. A <see cref="Application"/> instance 
    /// references an instance of this class, and each automation object is instantiated only if and when it 
    /// is required. 
    /// </summary>
    internal class AutomationHelper : UnityObject, IDisposable
    {
        /// <summary>
        /// Once set, GetAutomation throws and Dispose does nothing.
        /// </summary>
        private bool _isDisposed;
        private static readonly Type TypeApplication = typeof(Application);
        /// <summary>
        /// One cached instance per requested type. The dictionary is not synchronized.
        /// </summary>
        private readonly Dictionary<Type, IAutomation> _automationObjects = new Dictionary<Type, IAutomation>();

        #region Constructors
        /// <summary>
        /// Creates a new instance associated with a specific app.
        /// </summary>
        /// <param name="app">The <see cref="Application"/> object created.</param>
        internal AutomationHelper(Application app)
            : base(app)
        {
        }

        #endregion
        #region Methods
        #region IDisposable Members
        /// <summary>
        /// If not already disposed, iterates through the loaded Unity Automation API objects and calls each one's
        /// <see cref="IDisposable.Dispose"/> method.
        /// </summary>
        /// <param name="isDisposing">
        /// If <see langword="false"/>, indicates that <see cref="Dispose(bool)"/> is being called by the finalizer.
        /// </param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Makes repeated Dispose calls harmless.
            if (_isDisposed)
            {
                return;
            }

            // Only the cached objects that implement IDisposable are disposed. The others are
            // skipped, and so are null entries.
            foreach (var automationObject in _automationObjects.Values)
            {
                (automationObject as IDisposable)?.Dispose();
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Disposes the loaded Unity Automation API objects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// The first call for a type builds it through reflection. Later calls return the cached
        /// object. If Initialize returns null, the null is cached and returned for that type every
        /// time.
        /// </summary>
        internal T GetAutomation<T>() where T : class, IAutomation
        {
            if (_isDisposed)
            {
                // Refuses to use objects after disposal.
                throw Exceptions.ObjectDisposed(this);
            }
            Type key = typeof(T);
            if (!_automationObjects.TryGetValue(key, out IAutomation automation))
            {
                automation =  Initialize(key);
                _automationObjects.Add(key, automation);
            }
            return automation as T;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Unity Core currently does not expose exceptions caused by Connection Details issues")]
        private IAutomation Initialize(Type type)
        {
            try
            {
                // Non-public constructors are included, so internal constructors taking an
                // Application qualify.
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new Type[] { TypeApplication }, null);

                if (ctor != null)
                {
                    // An object that does not implement IAutomation turns into null through "as".
                    return ctor.Invoke(new object[] { Application }) as IAutomation;
                }
            }
            catch (TargetInvocationException ex)
            {
                // Reflection wraps the constructor's error. The innermost exception is passed on
                // instead.
                throw new UnityAPIException("Failed to connect to Unity Client Automation.", ex.GetBaseException());
            }
            // Reached when the type has no constructor that takes an Application.
            return null;
        }
        #endregion
    }
}
