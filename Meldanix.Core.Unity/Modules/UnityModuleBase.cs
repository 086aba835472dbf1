using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.Unity.Modules
{
    /// <summary>
    /// A base class intended for modules within this plug-in to derive from
    /// </summary>
    [SuppressMessage("SonarQube", "S110", Scope = "type")]
    [SuppressMessage("SonarQube", "S1258", Scope = "member", Justification = "By design")]
    internal abstract class UnityModuleBase
    {
        /// <summary>
        /// Get session incase the derived class needs it
        /// </summary>
        protected Session Session { get; private set; }

        /// <summary>
        /// Initializes a base module instance with the given Session object
        /// </summary>
        /// <param name="session">Session object to be used</param>
        internal UnityModuleBase(Session session)
        {
            // The session is fixed at construction; derived modules can read it but never replace
            // it.
            this.Session = session;
        }
    }
}
