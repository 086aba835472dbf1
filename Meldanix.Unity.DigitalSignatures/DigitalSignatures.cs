namespace Meldanix.Unity.DigitalSignatures
{
    /// <summary>
    /// Provides an API for performing digital signature operations against a <see cref="Document"/>'s renditions.
    /// </summary>
    public sealed class DigitalSignatures : UnityObject
    {
        #region Constructors

        /// <summary>
        /// Internal constructor, so instances come from the Application only.
        /// </summary>
        internal DigitalSignatures(Application application)
            : base(application)
        {
        }

        #endregion  // Constructors

        #region Methods

        /// <summary>
        /// Signs the specified rendition.
        /// </summary>
        /// <param name="rendition">The rendition to sign.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="rendition"/> is <see langword="null"/>.</exception>
        public void Sign(Rendition rendition)
        {
            #region Input Validation

            // Checked before the property chain below, which dereferences rendition.
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            #endregion

            // The server identifies a rendition by three values: the document ID, the revision ID
            // and the file type ID.
            Revision revision = rendition.Revision;
            Document document = revision.Document;
            Application.CoreContext.DigitalSignaturesServiceAccess.Sign(document.ID, revision.ID, rendition.FileType.ID);
        }

        /// <summary>
        /// Verifies the signature of the specified rendition.
        /// </summary>
        /// <param name="rendition">The rendition whose signature is verified.</param>
        /// <returns>The validity of the rendition's signature.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="rendition"/> is <see langword="null"/>.</exception>
        public SignatureValidity VerifySignature(Rendition rendition)
        {
            #region Input Validation

            // Same null check as Sign, made before rendition.Revision is read.
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            #endregion

            Revision revision = rendition.Revision;
            Document document = revision.Document;
            // The three-part key must match the one Sign used, or a different rendition is
            // checked.
            return Application.CoreContext.DigitalSignaturesServiceAccess.VerifySignature(document.ID, revision.ID, rendition.FileType.ID);
        }

        #endregion  // Methods
    }
}
