using System.IO;
using System.Security;

namespace Meldanix.PDF
{
	/// <summary>
	/// The attributes that can be used to assemble documents into pages.
	/// </summary>
    public class PageAssemblyAttributes
    {
        /// <summary>
        /// Specifies whether we are inserting our content at the beginning or the end of the document.
        /// </summary>
        public enum PageInsertOptions
        {
			/// <summary>
			/// Inserts the contents of the PDF before all existing page content.
			/// </summary>
			Prepend, 

			/// <summary>
			/// Inserts the contents of the PDF after all existing page content.
			/// </summary>
			Append, 

			/// <summary>
			/// Inserts the contents of the PDF after the specified page number.
			/// </summary>
			AfterPage
        }

		/// <summary>
		/// Gets or sets whether we are set to insert at the beginning or end of the document; if neither, then use InsertPage to specify the exact location.  
		/// </summary>
		public PageInsertOptions InsertLocation {get;set;}
    
        /// <summary>
        /// Gets or sets which page we should insert after when we are not prepending or appending content.
        /// </summary>
        public int InsertPage {get;set;}

        /// <summary>
        /// Gets or sets the page from the source file to use as the start of inserted content; 0 is the start of the source file and -1 is the end.
        /// </summary>
        public int InsertStartPage {get;set;}
        
        /// <summary>
        /// Gets or sets the page from the source file to use as the end of inserted content; 0 is the start of the source file and -1 is the end.
        /// </summary>        
        public int InsertEndPage {get;set;}

        /// <summary>
        /// Gets or sets a Stream containing the pdf to insert.
        /// </summary>
        public Stream AssemblyStream { get; set; }
    }
}
