/*
 * Adapts a PageData to the IPageData interface, passing its extension, stream and page number
 * straight through without copying them.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.IO;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  using IPageData = Meldanix.PlatterManagement.Dependencies.IPageData;

  /// <summary>
  /// Disposing this also disposes the wrapped PageData and its stream.
  /// </summary>
  class PageDataWrapper : IPageData, IDisposable
  {
    private PageData _pageData;

    internal PageDataWrapper(PageData pageData)
    {
      _pageData = pageData;
    }

    public string Extension
    {
      get { return _pageData.GeneralProperties.Extension; }
    }

    public Stream Stream
    {
      // Returns the wrapped object's own stream, so every caller shares one read position.
      get { return _pageData.Stream; }
    }

    public long PhysicalPageNum
    {
      // Taken unchanged from the general properties' page number.
      get { return _pageData.GeneralProperties.PageNumber; }
    }

    public void Dispose()
    {
      _pageData.Dispose();
    }
  }
}
