using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// This class is a parent class for the FieldModifier class. Use this class to read the fields (form information) 
    /// of an EForm.
    /// </summary>
    public sealed class EForm : UnityObject
    {
        #region Private Data Members

        private FieldList _fields;

        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// Contains the current list of fields associated with this EForm.
        /// </summary>
        public FieldList Fields
        {
            // Loaded once on first access and kept. FieldModifier.ApplyChanges updates this same
            // list after storing changes.
            get { return _fields ?? (_fields = GetEFormFields()); }
        }

        /// <summary>
        /// Returns a boolean value specifying whether the form is a virtual form.
        /// </summary>
        public bool IsVirtualEForm
        {
            // Only file type ID 27 counts as virtual. Rendition.EForm also creates EForms for type
            // 24, and those are not virtual.
            get { return (Rendition.FileType.ID == 27); }
        }

        #endregion Public Properties

        #region Internal Properties

        internal Rendition Rendition { get; }

        #endregion Internal Properties

        internal EForm(Application application, Rendition rendition)
            : base(application)
        {
            // Must be set before the IsVirtualEForm check below, which reads Rendition.FileType.
            Rendition = rendition;
            //We need something to hold the items we're going to add (it's really add only).
            if (IsVirtualEForm)
            {
                // A virtual EForm starts with an empty field list. Fields loads from the service
                // only when this is null, so a virtual EForm never loads from the service.
                _fields = new FieldList();
            }
        }

        #region Public Methods

        /// <summary>
        /// Creates a FieldModifier object based on parameters supplied.
        /// </summary>
        public FieldModifier CreateFieldModifier()
        {
            if (IsVirtualEForm)
            {
                throw new InvalidOperationException("Virtual EForms fields cannot be modified.");
            }

            // Only the newest revision can be changed: the rendition's revision ID must equal the
            // document's MaximumRevisionID.
            if (Rendition.Revision.ID != Rendition.Revision.Document.MaximumRevisionID)
            {
                throw new InvalidOperationException("Modifications can be made to the latest revision only.");
            }

            return new FieldModifier(Application, this);
        }

        #endregion Public Methods

        private FieldList GetEFormFields()
        {
            return Application.CoreContext.DocumentServiceAccess.GetEFormFields(Rendition);
        }
    }
}
