using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Gives the initializer that finishes a newly created platter copy.
    /// </summary>
    internal class PlatterInitializerFactory : IPlatterInitializerFactory
    {
        private readonly IPMSessionContext _context;

        internal PlatterInitializerFactory(IPMSessionContext context)
        {
            _context = context;
        }

        public IPlatterInitializer GetPlatterInitializer(PhysicalPlatter platter)
        {
            return new IdFilePlatterInitializer(_context);
        }
    }
}
