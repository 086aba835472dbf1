using System;

namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// PolicyAccessRegistry Class
    /// </summary>
    public class PolicyAccessRegistry
    {
        /// <summary>
        /// Lazy gives one instance built on first access, and the construction is thread safe by
        /// default.
        /// </summary>
        static Lazy<PolicyAccessRegistry> _instance = new Lazy<PolicyAccessRegistry>( () => new PolicyAccessRegistry() );
        /// <summary>
        /// Singleton class for getting registering the PolicyAccessFactory and for getting a
        /// reference to that factory
        /// </summary>
        public static PolicyAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        IPolicyAccessFactory _factory;

        /// <summary>
        /// Private Constructor
        /// </summary>
        PolicyAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize Service with implementation for IPolicyAccess
        /// </summary>
        public void InitializeFactory( IPolicyAccessFactory factory )
        {
            // Replaces any earlier factory; passing null brings back the default.
            _factory = factory;
        }

        /// <summary>
        /// Get Implementation for IPolicyAccessFactory
        /// </summary>
        /// <returns>IPolicyAccess Factory Object</returns>
        public IPolicyAccessFactory GetService()
        {
            // With no factory registered, a new default factory is returned on every call rather
            // than stored.
            return _factory ?? new PolicyAccessFactory();
        }
    }
}
