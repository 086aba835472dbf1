namespace Meldanix.Unity.Mobile
{
    /// <summary>
    /// Contains methods for managing Unity Mobile functionality.
    /// </summary>
    public sealed class Mobile : UnityObject
    {
        /// <summary>
        /// Every member below is marked obsolete with error set to true, so any call site fails to
        /// compile.
        /// </summary>
        internal Mobile(Application app) : base(app)
        {
        }

        /// <summary>
        /// Assigns the specified document, folder, or searchable object to Unity mobile users.
        /// </summary>
        /// <param name="properties">A <see cref="MobileDocumentProperties"/> object for the item.</param>
        /// <exception cref="System.NotImplementedException">Mobile Briefcase has been deprecated.</exception>
        [System.Obsolete("Do not use. Mobile Briefcase has been deprecated.", true)]
        public void AssignToMobile(MobileDocumentProperties properties)
        {
            // The throw guards callers that bind at run time, such as by reflection, where the
            // compile-time error does not apply.
            throw new System.NotImplementedException("Do not use. Mobile Briefcase has been deprecated.");
        }

        /// <summary>
        /// Creates a new <see cref="MobileDocumentProperties"/> object with the given document for the purpose of assigning it to Mobile Briefcase.
        /// </summary>
        /// <param name="document">The document or folder to be assigned to Mobile Briefcase.</param>
        /// <param name="user">The user to whom <paramref name="document"/> will be assigned.</param>
        /// <returns>A <see cref="MobileDocumentProperties"/> object that can be used by the <see cref="AssignToMobile"/> function.</returns>
        /// <exception cref="System.NotImplementedException">Mobile Briefcase has been deprecated.</exception>
        [System.Obsolete("Do not use. Mobile Briefcase has been deprecated.", true)]
        public MobileDocumentProperties CreateMobileDocumentProperties(Document document, User user)
        {
            // Throws on every call before anything is built, so the document and user are never
            // read.
            throw new System.NotImplementedException("Do not use. Mobile Briefcase has been deprecated.");
        }

        /// <summary>
        /// Creates a new <see cref="MobileDocumentProperties"/> object with the given document for the purpose of assigning it to Mobile Briefcase.
        /// </summary>
        /// <param name="document">The document or folder to be assigned to Mobile Briefcase.</param>
        /// <returns>A <see cref="MobileDocumentProperties"/> object that can be used by the <see cref="AssignToMobile"/> function.</returns>
        /// <exception cref="System.NotImplementedException">Mobile Briefcase has been deprecated.</exception>
        [System.Obsolete("Do not use. Mobile Briefcase has been deprecated.", true)]
        public MobileDocumentProperties CreateMobileDocumentProperties(Document document)
        {
            // Same as the overload taking a user; nothing is created.
            throw new System.NotImplementedException("Do not use. Mobile Briefcase has been deprecated.");
        }

        /// <summary>
        /// Removes or revokes assignment of the specified document, folder, or searchable object from Mobile Briefcase. If no user is assigned, this function will remove 
        /// the assignment for all users that currently have the document assigned.
        /// </summary>
        /// <param name="properties">A <see cref="MobileDocumentProperties"/> object for the item.</param>
        /// <exception cref="System.NotImplementedException">Mobile Briefcase has been deprecated.</exception>
        [System.Obsolete("Do not use. Mobile Briefcase has been deprecated.", true)]
        public void UnassignFromMobile(MobileDocumentProperties properties)
        {
            // Throws on every call; the rule in the summary about a null user applies only to the
            // service call in MobileServiceAccess.
            throw new System.NotImplementedException("Do not use. Mobile Briefcase has been deprecated.");
        }
    }
}
