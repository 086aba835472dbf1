/*
 * Base for services that return the application's connection strings; each subclass decides where
 * they come from and builds the returned collection.
 */
using System.Collections.Generic;
using static Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess;

namespace Meldanix.Unity.Scripts.Engine
{
    using ConnectionString = Meldanix.Unity.Scripts.Runtime.ApplicationConfigurationAccess.ConnectionString;

    internal abstract class ConnectionStringService
    {
        #region CONSTRUCTORS
        protected ConnectionStringService()
        {
        }
        #endregion

        public abstract ICollection<ConnectionString> GetConnectionStrings();
    }
}
