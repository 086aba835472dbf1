/*
 * Base class for modules: Initialize does nothing and CreateDataAccess returns null unless
 * overridden.
 */
namespace Meldanix.Core
{
    public class Module
    {
        public Module()
        {
        }

        public virtual void Initialize(Session session)
        {
            
        }

        protected virtual object CreateDataAccess()
        {
            return null;
        }
    }
}
