namespace Meldanix.Unity.UnityForm
{
    using System;
    using System.ComponentModel;
    using Meldanix.Unity.UnityForm.Services;

    /// <summary>
    /// Represents a form associated with a revision of a document.
    /// </summary>
    public class Form : UnityObject
    {
        /// <summary>
        /// The form field list.
        /// </summary>
        private FieldList _allFields;

        /// <summary>
        /// The form template.
        /// </summary>
        private FormTemplate _formTemplate;

        /// <summary>
        /// Initializes a new instance of the <see cref="Form"/> class.
        /// </summary>
        /// <param name="application">The internal application.</param>
        /// <param name="rendition">The rendition to which this UnityForm instance belongs to.</param>
        internal Form(Application application, Rendition rendition)
            : base(application)
        {
            // Rendition is read-only, so a Form stays tied to one revision. Fields and template
            // are loaded lazily from it.
            Rendition = rendition;
        }

        /// <summary>
        /// Gets all fields which exist on the form, including fields on repeaters.
        /// </summary>
        /// <value>The form field list.</value>
        public FieldList AllFields
        {
            get
            {
                // Both AllFields and FormTemplate load together in PopulateFormData, so touching
                // either one loads both.
                if (_allFields == null)
                {
                    PopulateFormData();
                }

                return _allFields;
            }

            protected set
            {
                _allFields = value;
            }
        }

        /// <summary>
        /// Gets a list of all fields associated with this form.
        /// </summary>
        [Obsolete(@"Please use the AllFields property.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FieldList Fields
        {
            get { return AllFields.OldFields; }
        }

        /// <summary>
        /// Gets the form's template.
        /// </summary>
        public FormTemplate FormTemplate
        {
            get
            {
                if (_formTemplate == null)
                {
                    PopulateFormData();
                }

                return _formTemplate;
            }

            protected set { _formTemplate = value; }
        }

        /// <summary>
        /// Gets a list of Repeaters contained in this form.
        /// Repeaters cannot be created.
        /// Existing repeaters can be edited or deleted.
        /// </summary>
        [Obsolete(@"Please use AllFields.RepeaterFields")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RepeaterList Repeaters
        {
            get { return AllFields.OldRepeaterFields; }
        }

        /// <summary>
        /// Gets this object's ID number as of the time it was retrieved.
        /// </summary>
        internal long ID
        {
            // This is the ID of the document, not of the revision.
            get { return Rendition.Revision.Document.ID; }
        }

        internal Rendition Rendition { get; }

        /// <summary>
        ///   Returns an object used to modify the form associated with this
        ///   instance of <see cref = "Form" /> .
        /// </summary>
        /// <returns> Instance of <see cref = "FormModifier" /> associated with this instance of <see cref = "Form" /> . </returns>
        public virtual FormModifier CreateUnityFormModifier()
        {
            // Only the latest revision can be edited. On any older revision this throws before a
            // modifier exists.
            if (Rendition.Revision.ID != Rendition.Revision.Document.MaximumRevisionID)
            {
                throw new InvalidOperationException("Modifications can be made to the latest revision only.");
            }

            return new FormModifier(Application, this);
        }

        /// <summary>
        /// Determines whether the field is editable.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>
        /// <see langword="true"/> if [is field editable] [the specified field]; otherwise, <see langword="false"/>.
        /// </returns>
        public bool IsFieldEditable(Field field)
        {
            if (field == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(field));
            }

            return FormTemplate.IsFieldEditable(field.FieldDefinition);
        }

        /// <summary>
        /// Determines whether the field is visible.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns>
        /// <value>
        /// <see langword="true"/> if [is field visible] [the specified field]; otherwise, <see langword="false"/>.
        /// </value>
        /// </returns>
        public bool IsFieldVisible(Field field)
        {
            if (field == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(field));
            }

            return FormTemplate.IsFieldVisible(field.FieldDefinition);
        }

        /// <summary>
        /// Populates the form data obtained from the database.
        /// </summary>
        protected virtual void PopulateFormData()
        {
            IUnityFormServiceAccess unityFormAccess =
                Application.CoreContext.UnityFormServiceAccess;

            // One service call fills both cached members: the template is returned and the fields
            // come through the out parameter.
            _formTemplate = unityFormAccess.GetFormInstance(Rendition.Revision, out _allFields);
        }

        /// <summary>
        /// Clears the form data.
        /// </summary>
        internal void ClearFormData()
        {
            // After changes are applied, clearing the caches makes the next access reload from the
            // service.
            _allFields = null;
            _formTemplate = null;
        }
    }
}
