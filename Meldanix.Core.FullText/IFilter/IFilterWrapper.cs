/*
 * Extracts the plain text of a file through a COM IFilter. FromFile gets a filter from
 * IFilterHelper using the file's extension, loads the file through IPersistFile and initializes
 * it. Only if initialization succeeds does it hand the COM object to a new wrapper; otherwise it
 * releases it. GetText then walks the filter's chunks and joins the text of the text chunks into
 * one string. Dispose or the finalizer releases the COM object once.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace Meldanix.Core.FullText.IFilter
{
  internal class IFilterWrapper : IDisposable
  {
    #region Private Members

    private IFilter _filter;
    private bool _isDisposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Private, so instances come only from FromFile, after Init has succeeded.
    /// </summary>
    private IFilterWrapper(IFilter filter)
    {
      _filter = filter;
    }

    #endregion

    #region Public Functions

    public string GetText()
    {
      uint bufferSize = 32768u;
      StringBuilder text = new StringBuilder((int)bufferSize);

      STAT_CHUNK stat;
      IFilterReturnCode scode = _filter.GetChunk(out stat);
      // Any code other than S_OK from GetChunk ends the scan, whether it marks the end of the
      // chunks or an error.
      while (scode == IFilterReturnCode.S_OK)
      {
        if (stat.flags == CHUNKSTATE.CHUNK_TEXT)
        {
          // filter it
          char[] buffer = new char[bufferSize];
          IFilterReturnCode textCode;
          do
          {
            // Reset before each call, because GetText overwrites length with the number of
            // characters it actually wrote.
            uint length = bufferSize;
            textCode = _filter.GetText(ref length, buffer);

            // Any non-negative code counts as success, so text returned with a success code other
            // than S_OK is still appended before the inner loop stops.
            if ((int)textCode >= 0)
            {
              // convert it to UTF8; we don't want a trailing 0
              byte[] bytes = Encoding.UTF8.GetBytes(buffer, 0, (int)length);
              string content = Encoding.UTF8.GetString(bytes);

              // append it
              text.Append(content);
            }
          } while (textCode == IFilterReturnCode.S_OK);
        }
        scode = _filter.GetChunk(out stat);
      }

      return text.ToString();
    }

    public static IFilterWrapper FromFile(string filename)
    {
      IPersistFile persistFile = null;
      IFilter filter = null;

      try
      {
        FileInfo file = new FileInfo(filename);
        persistFile = IFilterHelper.GetIFilter(file.Extension);
        persistFile.Load(filename, 0);
        filter = persistFile as IFilter;

        // flags to use for all imports
        IFILTER_INIT flags =
          IFILTER_INIT.CANON_PARAGRAPHS |
          IFILTER_INIT.HARD_LINE_BREAKS |
          IFILTER_INIT.CANON_HYPHENS |
          IFILTER_INIT.CANON_SPACES |
          IFILTER_INIT.APPLY_INDEX_ATTRIBUTES |
          IFILTER_INIT.FILTER_OWNED_VALUE_OK;

        IFILTER_FLAGS flagsReturned;
        IFilterReturnCode iFilterReturnCode = filter.Init(flags, 0, IntPtr.Zero, out flagsReturned);

        // if the Init call succeeds, the caller assumes ownership
        if (iFilterReturnCode == IFilterReturnCode.S_OK)
        {
          IFilterWrapper wrapper = new IFilterWrapper(filter);
          // Clearing both locals keeps the finally block from releasing the object the wrapper now
          // owns.
          filter = null;
          persistFile = null;
          return wrapper;
        }
        else
        {
          throw new Exception(string.Format("Failed to initialize filter (Init), scode = {0}.",
                                            iFilterReturnCode.ToString()));
        }
      }
      finally
      {
        // On failure or exception, the filter is released here.
        if (persistFile != null)
          Marshal.ReleaseComObject(persistFile);
        if (filter != null)
          Marshal.ReleaseComObject(filter);
      }
    }

    #endregion

    #region Dispose

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The guard makes repeated Dispose calls, or a later finalizer run, do nothing.
      if (!_isDisposed)
      {
        if (_filter != null)
        {
          Marshal.ReleaseComObject(_filter);
        }

        _isDisposed = true;
      }
    }

    ~IFilterWrapper()
    {
      Dispose(false);
    }

    #endregion
  }
}
