using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Records a newly created platter copy in the ID file at its path; a creation that is rolled
    /// back marks the entry aborted again (IIDFileAccess.SetPlatterCreationAborted).
    /// </summary>
    internal class IdFilePlatterInitializer : IPlatterInitializer
    {
        private readonly IPMSessionContext _context;

        internal IdFilePlatterInitializer(IPMSessionContext context)
        {
            _context = context;
        }

        public void SetupPlatter(PhysicalPlatter platter)
        {
            // Copies without a path (backup, foreign) have no ID file.
            if (Utility.Paths.IsEqualToNotCreated(platter.LastUsedDrive))
                return;

            if (!_context.Factory.GetIDFileAccess().AddToIdFile(platter, platter.LastUsedDrive))
            {
                _context.Logger.LogDatabaseCriticalPlatter(platter.GetDGPlatterID());
                throw new PlatterException("Platter could not be added to its ID file", platter);
            }
        }
    }
}
