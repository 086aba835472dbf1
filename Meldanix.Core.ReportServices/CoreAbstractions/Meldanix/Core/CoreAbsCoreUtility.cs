/*
 * Creates a temporary file for a reporting session by converting the abstract session back to a
 * core Session and asking its temp file storage for a new file.
 */
using static Meldanix.Common.TempFileStorage;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsCoreUtility : ICoreAbsCoreUtility
	{

        public TempFile CreateNewTempFile(ISession session)
        {
            var tempFileStorage = CoreUtility.GetTempFileStorage(CoreAbsSession.SafelyCastToSession(session));
            return tempFileStorage.CreateNewTempFile();
        }

	}
}
