/*
 * Creates temporary files from the session's temp file storage and wraps them as ITempFile.
 */
using Meldanix.Common;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  internal class TempFileFactory : ITempFileFactory
  {
    private Session _session;

    internal TempFileFactory(Session session)
    {
      _session = session;
    }

    public ITempFile CreateNewTempFile(string extension)
    {
      // The second argument, false, is passed to CreateNewTempFile unchanged.
      return new TempFileWrapper(CoreUtility.GetTempFileStorage(_session).CreateNewTempFile(extension, false));
    }

    public string GetFullTempFileName()
    {
      // Does not use the session; null is passed as the only argument.
      return TempFileStorage.GetFullTempFileName(null);
    }
  }
}
