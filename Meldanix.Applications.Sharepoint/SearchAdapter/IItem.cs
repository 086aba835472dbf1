using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Item interface.  Items are the only IBase type that can be returned in an enumeration of data.
    /// </summary>
    public interface IItem : IBase
    {
        /// <summary>
        /// Gets or sets the return code.<br />
        /// Return codes returned to search engine when crawling.
        /// </summary>
        /// <value>The return code.</value>
        SearchAdapterReturnCode ReturnCode { get; set; }
        /// <summary>
        /// Gets the MIME type of the Item if it is a document.
        /// </summary>
        /// <value>The type of the MIME.</value>
        string MimeType { get; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        string FileName { get; }

        /// <summary>
        /// Gets the document stream.
        /// </summary>
        /// <returns></returns>
        Stream GetDocumentStream();

        /// <summary>
        /// Link the search results open for this item.
        /// </summary>
        string LaunchUrl { get; }
        string Title { get; }
        Guid CLSID { get; }

        /// <summary>
        /// Properties handed to the search engine as text values.
        /// </summary>
        List<FilterProperty> TextTypeList { get; }
        /// <summary>
        /// Properties handed to the search engine as typed values.
        /// </summary>
        List<FilterProperty> ValueTypeList { get; }

    }
}
