using System;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This class represents a DocTypeAssociation object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IDocTypeAssociation : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, Meldanix.WorkView.Internal.ISequencable
    {
        #region Public Properties
        /// <summary>
        /// The ID of the instance.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The ID of the Key.
        /// </summary>
        long KeyID { get; }

        /// <summary>
        /// The type of DocTypeAssociation.
        /// </summary>
        AssociationType Type { get; }

        /// <summary>
        /// The Document Type ID.
        /// </summary>
        long DocTypeID { get; }

        /// <summary>
        /// The Key Map ID.
        /// </summary>
        long KeyMapID { get; }

        /// <summary>
        /// ID of the UnityForm Template for this doc type
        /// </summary>
        long UnityFormTemplateId { get; }

        /// <summary>
        /// Option bits for this association, typed as DocTypeAssociationFlags.
        /// </summary>
        DocTypeAssociationFlags Flags { get; }

        /// <summary>
        /// ID of the keyword record type used by this association.
        /// </summary>
        long KeywordRecordTypeID { get; }

        /// <summary>
        /// Obsolete
        /// </summary>
        long KeyTypeNum { get; }

        /// <summary>
        /// The display name from the resource data for connected session for display purposes
        /// </summary>
        string DisplayNameLocalized { get; }
        #endregion // Public Properties

        /// <summary>
        /// Creates EForm data from the specified EForm, using the attributes of the specified object.
        /// 
        /// Provides EForm resource data for a specific object instance.
        /// 
        /// This method should probably only be called from within a full three-tier application.
        /// </summary>
        /// <param name="session">The session of the request.</param>
        /// <param name="wvObject">Object from which to source EForm data.</param>
        /// <returns>An collection of EformData objects.</returns>
        ICoreObjectList<EFormData> CreateEformData(ISession session, IObject wvObject);

        /// <summary>
        /// Creates the selected criteria form named in the DocTypeAssociation object.
        /// </summary>
        /// <param name="session">The session of the request.</param>
        /// <param name="wvObject">Object to pass into the constraints.</param>
        /// <returns>Value indicating success, and a form to display if true.</returns>
        Meldanix.WorkView.ResultObjects.FormCreationResult CreateForm(ISession session, IObject wvObject);

        /// <summary>
        /// Retrieves EFormData that conforms to the specified connection to onbase where the data is pushed (WriteX Connection)
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="wvObject">The selected object.</param>
        /// <returns>A collection of EFormData.</returns>
        ICoreObjectList<EFormData> CreateDocKeywordData(ISession session, IObject wvObject);
    }
}
