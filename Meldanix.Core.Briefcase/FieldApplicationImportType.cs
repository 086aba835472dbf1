using Schema = FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Briefcase
{
    /// <summary>
    /// An import type defines what type of data can be imported into a particular BriefcaseApplication.
    /// </summary>
    public class FieldApplicationImportType : DataObjectContainer<Schema.fappimporttypes>
    {
        /// <summary>
        /// Values are stored as long in the category column; Undefined is 0 and the rest follow as
        /// 1, 2 and 3.
        /// </summary>
        public enum FieldImportCategory : long { Undefined = 0, Imaging, Forms, UnityForms }

        private readonly string _formname;
        private DocumentType _doctype;

        /// <summary>
        /// Parameterless form for loading through the data object container.
        /// </summary>
        public FieldApplicationImportType()
        {
        }

        /// <summary>
        /// Creates a new import type for the given briefcase application and document type/category
        /// </summary>
        public FieldApplicationImportType(long fieldappid, long doctypeID, FieldImportCategory category)
        {
            FieldApplicationID = fieldappid;
            DocumentTypeID = doctypeID;
            Category = category;
        }

        /// <summary>
        /// Wraps an existing row; the document type and form name supplied here are the only source
        /// for DocumentType and UnityFormLocalizedTitle.
        /// </summary>
        public FieldApplicationImportType(Schema.fappimporttypes fait, DocumentType documentType, string formname) : base(fait)
        {
            _formname = formname;
            _doctype = documentType;
        }
        #region Public Properties

        /// <summary>
        /// Gets the unique id of the briefcase application associated with this import type.
        /// </summary>
        /// <remarks>This field is required.</remarks>
        public long FieldApplicationID
        {
            get
            {
                return dataObject.fieldappid;
            }

            private set
            {
                dataObject.fieldappid = value;
            }
        }

        /// <summary>
        /// Gets the unique id of the document type associated with this import type.
        /// </summary>
        /// <remarks>This field is required.</remarks>
        private long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }

            set
            {
                dataObject.itemtypenum = value;
            }
        }

        /// <summary>
        /// Gets the field import category of the document type for this import type.
        /// </summary>
        public FieldImportCategory Category
        {
            get
            {
                return (FieldImportCategory)dataObject.category;
            }

            set
            {
                dataObject.category = (long)value;
            }
        }

        /// <summary>
        /// Null unless the instance was built with the row-wrapping constructor; it is not loaded
        /// from DocumentTypeID.
        /// </summary>
        public DocumentType DocumentType
        {
            get
            {
                return _doctype;
            }
        }

        /// <summary>
        /// Resource Localized Unity Form Title
        /// </summary>
        public string UnityFormLocalizedTitle
        {
            get
            {
                return _formname;
            }
        }

        /// <summary>
        /// Is this type of data a form.
        /// </summary>
        public bool IsForm
        {
            get
            {
                // Both plain forms and Unity forms count as forms.
                return (Category == FieldImportCategory.Forms || Category == FieldImportCategory.UnityForms);
            }
        }

        /// <summary>
        /// This import data type deals with images or scanned documents.
        /// </summary>
        public bool IsImaging => Category == FieldImportCategory.Imaging;

        /// <summary>
        /// Returns the Unity Form ID if used.
        /// </summary>
        public long UnityFormID
        {
            get
            {
                return this.dataObject.ufformnum;
            }

            set
            {
                this.dataObject.ufformnum = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Does nothing, so Load leaves the document type and form name unset.
        /// </summary>
        public override void Load(IDataObjectLoader loader)
        {
        }

        #endregion Public Methods
    }
}
