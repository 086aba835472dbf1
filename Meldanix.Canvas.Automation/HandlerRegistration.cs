using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// Base of the registrations that map a file type or link scheme to the running client
    /// executable in the current user's registry (the instance form of UpopRegistration).
    /// </summary>
    public abstract class HandlerRegistration
    {
        private Assembly _overrideEntryAssembly;

        /// <summary>
        /// The registry entries this registration writes; set by InstantiateRegistryEntries.
        /// </summary>
        protected RegistryEntry[] RegistryEntries { get; set; }

        /// <summary>
        /// The path of the executable the registration points at.
        /// </summary>
        protected string ExecutablePath
        {
            get
            {
                if (_overrideEntryAssembly != null)
                    return _overrideEntryAssembly.Location;

                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                    return entryAssembly.Location;

                using (Process currentProcess = Process.GetCurrentProcess())
                {
                    return currentProcess.MainModule.FileName;
                }
            }
        }

        /// <summary>
        /// The executable the registry names now for this registration.
        /// </summary>
        public abstract string GetRegisteredExecutable();

        /// <summary>
        /// Builds RegistryEntries from the current ExecutablePath.
        /// </summary>
        protected abstract void InstantiateRegistryEntries();

        public bool IsCorrectlyRegistered
        {
            get { return GetEntries().All(entry => entry.IsValid); }
        }

        public bool IsAlreadyRegistered
        {
            get { return GetEntries().All(entry => entry.Exists); }
        }

        /// <summary>
        /// Registers when any entry is missing or holds another value.
        /// </summary>
        public bool TryRegister()
        {
            return TryRegisterCore(() => !IsCorrectlyRegistered);
        }

        /// <summary>
        /// Registers only when some entry does not exist yet.
        /// </summary>
        public bool TryRegisterIfUnregistered()
        {
            return TryRegisterCore(() => !IsAlreadyRegistered);
        }

        public void SetOverrideEntryAssembly(Assembly assembly)
        {
            if (_overrideEntryAssembly != null)
            {
                throw new NotSupportedException("Override Entry Assembly already set.");
            }

            _overrideEntryAssembly = assembly;
            InstantiateRegistryEntries();
        }

        /// <summary>
        /// Writes the entries when canRegister allows it; true when they were written.
        /// </summary>
        protected virtual bool TryRegisterCore(Func<bool> canRegister)
        {
            if (!canRegister())
                return false;

            foreach (RegistryEntry entry in GetEntries())
            {
                entry.Create();
            }
            return true;
        }

        private RegistryEntry[] GetEntries()
        {
            if (RegistryEntries == null)
                InstantiateRegistryEntries();
            return RegistryEntries ?? new RegistryEntry[0];
        }
    }
}
