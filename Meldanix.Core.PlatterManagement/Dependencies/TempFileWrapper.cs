/*
 * Exposes a temp file's path and stream through ITempFile. Disposing the wrapper disposes the temp
 * file once.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.IO;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  class TempFileWrapper : ITempFile
  {
    // wrapped file
    private Common.TempFileStorage.TempFile _wrappedFile;
    private bool disposedValue;

    internal TempFileWrapper(Common.TempFileStorage.TempFile wrappedFile)
    {
      _wrappedFile = wrappedFile;
    }

    public string FilePath
    {
      get { return _wrappedFile.FilePath; }
    }

    public Stream GetStream(bool encrypt)
    {
      return _wrappedFile.GetStream(encrypt);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Guards against a second dispose, so the wrapped file is disposed at most once.
      if (!disposedValue)
      {
        if (disposing)
        {
          // Only the Dispose(true) path releases the file; this class has no finalizer that could
          // call Dispose(false).
          _wrappedFile.Dispose();
        }

        disposedValue = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }
  }
}
