using System;

namespace Meldanix.Unity
{
    using Meldanix.Unity.Extensions;

    /// <summary>
    /// Represents a single rendition in Unity.  Each rendition represents either 1) linked
    /// rendition that represents a file outside of Unity, or 2) a rendition that is stored
    /// within the Unity and represents an electronic version of a document.  
    /// <para>
    /// Each Document contains a list of renditions - 
    /// further note that each rendition has a specific version of the rendition, represented
    /// as the Revision class.  See <see cref="Revision"/> and <see cref="Document.Renditions"/> for more information about
    /// manipulating <c>Rendition</c> objects or their containers.
    /// </para>
    /// </summary>
    public sealed class Rendition : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        #region Private Data Members

        /// <summary>
        /// Lazy caches for the EForm, Imaging and UnityForm views. Each is built on the first
        /// access that meets its file type condition and reused after that.
        /// </summary>
        private EForm _eform;
        private Imaging _imaging;
        private UnityForm.Form _unityForm;

        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// The comment for the rendition, as entered when the rendition was created.
        /// </summary>
        public String Comment { get; internal set; }

        /// <summary>
        /// The date and time the Rendition was created
        /// </summary>
        public DateTime CreationDate { get; internal set; }

        /// <summary>
        /// The user which caused the rendition to be created within the database.  
        /// If the <c>Rendition</c> was created by some automated process not requiring a logged in user, the result
        /// will be null. If this Rendition object was created via a <see cref="Document"/> object with a Minimal data level
        /// the result will be null.
        /// </summary>
        public User CreatedBy
        {
            // Looked up on every read; the user is not cached here.
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// <para>The <see cref="EForm"/> associated with this rendition, or null if there is no <see cref="EForm"/>
        /// associated with this rendition.</para> 
        /// </summary>
        public EForm EForm
        {
            get
            {
                if (_eform == null)
                {
                    // Only file type IDs 24 and 27 get an EForm; every other type returns null.
                    // Once built, the EForm is kept even if FileType changes.
                    if (FileType.ID == 24 || FileType.ID == 27)
                    {
                        _eform = new EForm(Application,this);
                    }
                }
                return _eform;
            }
        }

        /// <summary>
        /// The <see cref="FileType"/> of this rendition.  Each <c>FileType</c>, such as .jpg , .tif, etc., represents a specific kind
        /// of rendition.  If you are interested in a rendition that represents an actual typical electronic document,
        /// rather than a form or image, see the <see cref="Rendition.EForm"/> and <see cref="Rendition.Imaging"/> properties for specialized ways for manipulating this rendition.
        /// </summary>
        public FileType FileType { get; internal set; }

        /// <summary>
        /// The file extension referenced by this file type. This is just a convenience method to return the last file extension
        /// returned by the <see cref="Application.FileTypeManager"/> for this rendition's <see cref="FileType"/>.
        /// </summary>
        public string FileExtension { get; internal set; }

        /// <summary>
        /// If this rendition happens to represent an image, this will contain an {Imaging} class that
        /// can be used to manipulate the image as a whole.  If this rendition isn't an image, this will always
        /// be null.
        /// </summary>
        public Imaging Imaging
        {
            get
            {
                // Null for non-image display types. The display type is checked only until an
                // Imaging has been built.
                if (_imaging == null && FileType.DisplayType == DisplayType.Image)
                {
                    _imaging = new Imaging(Application, this);
                }
                return _imaging;
            }
        }

        /// <summary>
        /// The number of pages in the rendition.  If this rendition represents a form rendition,
        /// each set of pages represent the various pages of the form.  If this rendition represents an image rendition,
        /// each page represents the logical page as identified by the image file.  If this rendition represents a document,
        /// then each page represents the logical page within the document that has been printed through the
        /// Unity print facility.
        /// </summary>
        public long NumberOfPages { get; internal set; }

        /// <summary>
        /// The revision with which this rendition is associated.
        /// Each revision is attached to a document. Each revision represents a unique form of the documents.
        /// For example, a may be scanned and checked in.  A new revision 
        /// is assigned and the current rendition contains an image of the physical document, which is represented 
        /// as page in the rendition. If the document is printed, passed through OCR, or some other revision process, 
        /// this will create a new  revision with new renditions of the document in various forms or extensions, etc.
        /// </summary>
        public Revision Revision { get; internal set; }

        /// <summary>
        /// <para>If this rendition is a <see cref="UnityForm"/>, this will contain a <see cref="UnityForm.Form"/> class that
        /// represents this rendition.  To determine whether the rendition is a <see cref="UnityForm"/> or not, look at the
        /// <see cref="FileType"/> property, namely the <see cref="FileType.DisplayType"/> subproperty.</para>
        /// </summary>
        public UnityForm.Form UnityForm
        {
            get
            {
                // Null unless the display type is UnityForm. Once built, the form is reused.
                if (_unityForm == null && FileType.DisplayType == DisplayType.UnityForm)
                {
                    _unityForm = new UnityForm.Form(Application,this);
                }
                return _unityForm;
            }
        }

        #endregion Public Properties

        #region Internal Properties

        internal long CreatedByUserID { get; set; }

        /// <summary>
        /// Explicit interface members: in indexed lists, a rendition is found by its FileType's ID
        /// and Name, not by an ID of its own.
        /// </summary>
        long IIndexedByID.ID
        {
            get { return FileType.ID; }
        }

        string IIndexedByName.Name
        {
            get { return FileType.Name; }
        }

        #endregion Internal Properties

        /// <summary>
        /// FileType must not be null. EForm, Imaging, UnityForm and the index members all read it
        /// without a null check.
        /// </summary>
        internal Rendition(Application application, Revision revision, FileType fileType)
            : base(application)
        {          
            Revision = revision;
            FileType = fileType;
        }

        #region Public Methods

        /// <summary>
        /// Some renditions support performing conversions (ie Use of the tools) within our web client. Whenever this is not 
        /// supported, <see cref="UnityObject.GetInformation()"/> needs to be called.
        /// </summary>
        /// <returns> Whether or not this rendition is supports being performed for conversions</returns>
        public bool GetNativeFormatAllowed()
        {
            // Calls the service every time; the answer is not cached.
            DocumentProperties props = Application.CoreContext.DocumentServiceAccess.GetDocumentProperties(Revision.Document.ID,Revision.ID,FileType.ID);
            if (props == null)
                throw new InvalidOperationException("Failed to obtain AllowNativeFormat information from the server");

            return props.RenderingInfo.NativeFormatAllowed;
        }

        #endregion Public Methods
    }
}
