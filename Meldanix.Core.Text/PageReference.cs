namespace Meldanix.Core.Text
{
    /// <summary>
    /// Cached (line#,rev,doc#) => (page#, offset, first line#) entries;
    /// they avoid the need for the program to decompress the underlying 
    /// page in order to determine where the target line number is located.
    /// </summary>
    public class PageReference : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.pagereference>
    {   
        /// <summary>
        /// Gets or sets the numeric docid of the parent document.
        /// </summary>
        public long DocumentId 
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the numeric revision ID of the document.
        /// </summary>
        public long DocumentRevisionId 
        { 
            get { return dataObject.docrevnum; } 
            set { dataObject.docrevnum = value; }
        }

        /// <summary>
        /// Gets or sets the page number in the document.
        /// </summary>
        public long PageNumber 
        { 
            get { return dataObject.pagenum; }
            set { dataObject.pagenum = value; }
        }

        /// <summary>
        /// Gets or sets the first line number.
        /// </summary>
        public long FirstLineNumber 
        { 
            get { return dataObject.firstlinenum; }
            set { dataObject.firstlinenum = value; }
        }

        /// <summary>
        /// Gets or sets the page offset.
        /// </summary>
        public long Offset 
        { 
            get { return dataObject.offset; }
            set { dataObject.offset = value; }
        }
    }
}
