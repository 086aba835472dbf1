using System;
using System.IO;
using System.Linq;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Provides data for a page of a document from any type of DG or text source
    /// </summary>
    public interface IPageData : IDisposable
    {
        /// <summary>
        /// File extension of the page's data.
        /// </summary>
        string Extension { get; }

        /// <summary>
        /// The stream is owned by the page data and is released when the page data is disposed.
        /// </summary>
        Stream Stream { get; }

        /// <summary>
        /// NOT STRICTLY THE PHYSICAL PAGE NUMBER. This is the order in which the document pages were committed, NOT the actual order of pages in the rendition.
        /// </summary>
        long PhysicalPageNum { get; }
    }
}
