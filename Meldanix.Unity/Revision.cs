using System;
using System.Xml.Serialization;
using Meldanix.Unity;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides information about the structure and format of a revision.
    /// </summary>
    public sealed class Revision : UnityObject, IIndexedByID
    {
        private Rendition _defaultRendition = null;
        /// <summary>
        /// Gets the comment supplied by the user when
        /// adding or modifying the revision.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public string Comment
        {
            get
            {
                return DefaultRendition.Comment;
            }
        }

        /// <summary>
        /// Gets the user who created the revision.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public User CreatedBy
        {
            get
            {
                return DefaultRendition.CreatedBy;
            }
        }

        /// <summary>
        /// Gets the creation date of the revision.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public DateTime Date
        {
            get
            {
                return DefaultRendition.CreationDate;
            }
        }

        /// <summary>
        /// Gets the unique ID of a revision.
        /// </summary>
        public long ID { get; }

        /// <summary>
        /// Gets the default rendition of the current revision.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public Rendition DefaultRendition
        {
            get
            {
                // Resolved lazily once and then cached; a Renditions list assigned later does not
                // refresh an already found default.
                if (_defaultRendition == null && Renditions != null)
                {
                    // Uses the document's default file type, so a revision lacking that rendition
                    // yields null and Comment, CreatedBy and Date then throw.
                    _defaultRendition = Renditions.Find(Document.DefaultFileType.ID);
                }
                return _defaultRendition;
            }
            // Setting the default directly bypasses the lookup, even if the value is not in
            // Renditions.
            internal set
            {
                _defaultRendition = value;
            }
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public Document Document { get; }

        /// <summary>
        /// Gets the collection of renditions for this revision.
        /// </summary>
        /// <salesprofile>200</salesprofile>
        public RenditionList Renditions { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Revision"/> class. This method is intended for use 
        /// by <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="app"></param>
        /// <param name="id"></param>
        /// <param name="doc"></param>
        internal Revision(Application app, long id, Document doc)
            : base(app)
        {
            // ID and Document are fixed at construction; only Renditions and the default rendition
            // can change afterwards.
            ID = id;
            Document = doc;
        }
    }
}
