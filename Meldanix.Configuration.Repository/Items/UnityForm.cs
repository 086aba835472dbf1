using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Common.Forms;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for an electronic form, backed by a ufform row. Its fields (uffield) and
    /// attachment document types (ufattachxdoctype) are built lazily from extra data objects in the
    /// same item data.
    /// </summary>
    [RepositoryItem(RepositoryItemType.UnityForm)]
    public class UnityForm : RepositoryItem<ufform>
    {
        #region variables
        /// <summary>
        /// Holds the Unity form field list.
        /// </summary>
        private IEnumerable<UnityFormField> _fieldList;

        /// <summary>
        /// Holds the Unity Form Attachment Document Type list.
        /// </summary>
        private IEnumerable<UnityFormAttachmentDocType> _attachmentDocTypeList;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an Unity Form.
        /// </summary>
        /// <param name="repository">Repository the Unity form is part of.</param>
        /// <param name="itemType">
        /// The type of the Repository Item.
        /// </param>
        /// <param name="itemData">
        /// This is the object that contains all the 
        /// data squared away, ready for initialization.
        /// </param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public UnityForm(
            Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
            ufform.Columns.UFFORMNUM,
            ufform.Columns.FORMNAME,
            fnGetID, fnSetID, fnGetName, fnSetName)
        {
        } // End Constructor.

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the Document Type ID of the Unity Form.
        /// </summary>
        public ItemID DocumentTypeID
        {
            get
            {
                // itemtypenum is wrapped as a DocumentType ID, so it refers to a document type
                // item and not to a form.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.DocumentType, this.dataObject.itemtypenum);
            }
        }

        /// <summary>
        /// Gets the list of fields that are a part of this Unity form.
        /// </summary>
        public IEnumerable<UnityFormField> Fields
        {
            get
            {
                return GetFieldList();
            }
        }

        /// <summary>
        /// Gets the list of Attachment Document Types that are a part of this 
        /// Unity form.
        /// </summary>
        public IEnumerable<UnityFormAttachmentDocType> AttachmentDocTypes
        {
            get
            {
                return GetAttachmentDocTypes();
            }
        }

        /// <summary>
        /// Gets the max revision number.
        /// </summary>
        public long MaxRevisionNumber
        {
            get
            {
                return this.dataObject.maxrevnum;
            }
        }

        /// <summary>
        /// Indicates if the current user has rights to the unity form.
        /// </summary>
        public bool HasRightsToCurrentUser
        {
            get
            {
                // This is a per-user flag carried in the item data rather than in a column; it
                // falls back to false when the property is absent.
                return this.RepositoryItemData.GetProperty<bool>("hasRightsToUser", false);
            }
        }

        /// <summary>
        /// Gets the status of the form (Ready or Maintenance).
        /// </summary>
        public FormStatus FormStatus
        {
            get
            {
                // The enum casts do not check their input, so a stored value outside the enum
                // still comes back as an unnamed enum value.
                return (FormStatus)this.dataObject.formstatus;
            }
        }

        /// <summary>
        /// Gets the data source of the form (Document or External Source).
        /// </summary>
        public DataSourceType DataSourceType
        {
            get
            {
                return (DataSourceType)this.dataObject.dstype;
            }
        }

        /// <summary>
        /// Gets whether the Unity Form is a task form or an application form.
        /// </summary>
        public FormType Type
        {
            get
            {
                return (FormType)dataObject.ufformtype;
            }
        }

        #endregion Properties

        /// <summary>
        /// Finds the common field types in a list of UnityForms.
        /// </summary>
        /// <param name="unityFormList">List of Unity Forms.</param>
        /// <returns>IEnumerable of UnityFormField IDs.</returns>
        public static IEnumerable<UnityFormField> GetCommonUnityFormFieldTypes(IEnumerable<UnityForm> unityFormList)
        {
            // Intersects the field lists of all the forms in turn. For example, forms with fields
            // {a,b,c}, {b,c} and {c,d} give {c}. An empty input list gives an empty result.
            List<UnityFormField> resultFormFields = new List<UnityFormField>();
            bool firstIteration = true;
            foreach (UnityForm unityForm in unityFormList)
            {
                if (firstIteration)
                {
                    firstIteration = false;
                    resultFormFields.AddRange(unityForm.Fields);
                }
                else
                {
                    // Intersect uses the default equality of UnityFormField and drops duplicates,
                    // so the result keeps at most one of each equal field.
                    var currUnityFormFields = new List<UnityFormField>(unityForm.Fields.Intersect(resultFormFields));
                    resultFormFields = currUnityFormFields;
                }
                // Once the intersection is empty it can never grow again, so the remaining forms
                // are skipped.
                if (!resultFormFields.Any())
                {
                    break;
                }
            }
            return resultFormFields;
        }

        #region Unity Attachment Doc Types and Fields

        /// <summary>
        /// Gets the list of Unity Form Fields
        /// </summary>
        /// <returns>list of unity form fields</returns>
        private IEnumerable<UnityFormField> GetFieldList()
        {
            // Double-checked lazy build: the outer check avoids taking the lock on reads, and the
            // inner check stops two threads from building the list twice.
            IEnumerable<UnityFormField> fields = this._fieldList;
            if (fields == null)
            {
                lock (dgx)
                {
                    fields = this._fieldList;
                    if (fields == null)
                    {
                        List<UnityFormField> fieldList = new List<UnityFormField>();
                        var fieldDataObjects = this.GetDataObjects<uffield>();
                        foreach (uffield dataObject in fieldDataObjects)
                        {
                            fieldList.Add(new UnityFormField(this, dataObject));
                        }
                        // The list is assigned only after it is fully built, so a reader that
                        // skips the lock never sees a partial list.
                        _fieldList = fields = fieldList;
                    }
                }
            }
            // The local copy is returned, so a refresh that clears the cache meanwhile does not
            // make this call return null.
            return fields;
        }

        /// <summary>
        /// Gets the list of Unity Form Attachment Doc Types.
        /// </summary>
        /// <returns>List of the form attachment doc types</returns>
        private IEnumerable<UnityFormAttachmentDocType> GetAttachmentDocTypes()
        {
            IEnumerable<UnityFormAttachmentDocType> attachmentDocTypes = this._attachmentDocTypeList;
            if (attachmentDocTypes == null)
            {
                // Uses the same lock object as the field list, so the two caches are never built
                // at the same time.
                lock (dgx)
                {
                    attachmentDocTypes = this._attachmentDocTypeList;
                    if (attachmentDocTypes == null)
                    {
                        List<UnityFormAttachmentDocType> attachmentDocTypeList = new List<UnityFormAttachmentDocType>();
                        var attachmentDataObjects = this.GetDataObjects<ufattachxdoctype>();
                        foreach (ufattachxdoctype dataObject in attachmentDataObjects)
                        {
                            attachmentDocTypeList.Add(new UnityFormAttachmentDocType(dataObject));
                        }
                        _attachmentDocTypeList = attachmentDocTypes = attachmentDocTypeList;
                    }
                }
            }
            return attachmentDocTypes;
        }
        #endregion

        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // The field and attachment document type caches are cleared on refresh and rebuilt on
            // next read.
            this._fieldList = null;
            this._attachmentDocTypeList = null;
            return Task.CompletedTask;
        }

        #region Static Methods

        /// <summary>
        /// Retrieves all the active repository items of type 
        /// <see cref="RepositoryItemType.UnityForm"/>.
        /// This does not include items that have been deactivated.
        /// </summary>
        /// <param name="repository">
        /// Repository to get the Unity forms from.
        /// </param>
        /// <param name="cancellation">Token to cancel the operation</param>
        /// <returns>
        /// A <see cref="RepositoryItemList{T}"/> of all the active
        /// <see cref="UnityForm"/>.
        /// All the Unity Form objects are fully populated
        /// except for the data dictionary fields within the 
        /// <see cref="RepositoryItemData"/> member.
        /// </returns>
        public static Task<RepositoryItemList<UnityForm>> GetUnityFormsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<UnityForm>(RepositoryItemType.UnityForm, cancellation);
        }

        /// <summary>
        /// Returns all the UnityForm items the current user has access rights to.
        /// </summary>
        /// <returns>
        /// A <see cref="RepositoryItemList{T}"/> of all the active
        /// <see cref="UnityForm"/>.
        /// </returns>
        public static Task<RepositoryItemList<UnityForm>> GetUnityFormsForCurrentUserAsync(Repository repository)
        {
            // Filters on the per-user rights flag carried in each item's data.
            return repository.GetAllItemsAsync<UnityForm>(
                                         RepositoryItemType.UnityForm,
                                         (uf) => { return uf.HasRightsToCurrentUser; });
        }

        /// <summary>
        /// Retrieves the unity form based on its Database ID. This can also
        /// be used to return a value that has been removed or can be called
        /// using another thread while the repository is updating while would
        /// be likely during calls to GetRepositoryItemDataAsync.
        /// </summary>
        /// <param name="repository">
        /// Repository to get the Unity form from.
        /// </param>
        /// <param name="id">The ItemID of the Repository Item to retrieve.</param>
        /// <returns>
        /// A <see cref="UnityForm"/>.
        /// The UnityForm object is fully populated
        /// except for the data dictionary fields within the 
        /// <see cref="RepositoryItemData"/> member.
        /// </returns>
        public static UnityForm FromID(Repository repository, ItemID id)
        {
            UnityForm form;
            if (repository.TryGetRepositoryItem(id, out form))
            {
                return form;
            }
            return null;
        }

        public static Task<UnityForm> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation = default(CancellationToken))
        {
            return repository.TryGetRepositoryItemAsync<UnityForm>(id, cancellation);
        }

        /// <summary>
        /// Retrieves the unity form based on its name.
        /// </summary>
        /// <param name="repository">
        /// Repository to get the Unity form from.
        /// </param>
        /// <param name="name">
        /// The name of the <see cref="UnityForm"/> to return.
        /// </param>
        /// <returns>
        /// A <see cref="UnityForm"/>.
        /// The UnityForm object is fully populated
        /// except for the data dictionary fields within the 
        /// <see cref="RepositoryItemData"/> member.
        /// </returns>
        public static UnityForm FromName(Repository repository, string name)
        {
            UnityForm form;
            // Returns the first match when more than one form has the name, and null when none do.
            if (repository.TryGetFirstItem(name, RepositoryItemType.UnityForm, out form))
            {
                return form;
            }
            return null;
        }

        #endregion Static Methods

        #region Private Functions

        /// <summary>
        /// Function to retrieve the ID from the 
        /// <see cref="FenteLor.ufform"/> object.
        /// </summary>
        static readonly Func<FenteLor.ufform, long> fnGetID =
            (o) => o.ufformnum;


        /// <summary>
        /// Function to set the ID from the 
        /// <see cref="FenteLor.ufform"/> object.
        /// </summary>
        static readonly Action<FenteLor.ufform, long> fnSetID =
           (o, v) => o.ufformnum = v;

        /// <summary>
        /// Function to retrieve the name from the 
        /// <see cref="FenteLor.ufform"/> object.
        /// </summary>
        static readonly Func<FenteLor.ufform, string> fnGetName =
           (o) => o.formname;

        /// <summary>
        /// Function to set the name from the 
        /// <see cref="FenteLor.ufform"/> object.
        /// </summary>
        static readonly Action<FenteLor.ufform, string> fnSetName =
            (o, v) => o.formname = v;

        #endregion
    }
} // end of namespace
