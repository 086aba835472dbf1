namespace Meldanix.Unity
{
    using System;

    /// <summary>
    /// A bundle of changes being made for a single modification to a <see cref="Meldanix.Unity.Document" />.
    /// </summary>
    public sealed class DocumentPropertiesModifier : UnityObject, IUnityModifier
    {
        /// <summary>
        /// Once set, the modifier cannot be applied again.
        /// </summary>
        private bool _isApplied;

        /// <summary>
        /// Gets or sets the document date.
        /// </summary>
        public DateTime? DocumentDate { get; set; }

        /// <summary>
        /// Gets or sets the document the properties will apply to.
        /// </summary>
        public Document Document { get; set; }

        /// <summary>
        /// internal contstructor for <see cref="Meldanix.Unity.DocumentPropertiesModifier" />
        /// </summary>
        /// <param name="app"><see cref="Meldanix.Unity.Application" /></param>
        /// <param name="document"><see cref="Meldanix.Unity.Document" /></param>
        internal DocumentPropertiesModifier(Application app, Document document)
            : base(app)
        {
            Document = document;
        }

        /// <summary>
        /// Applies changes queued up by the <see cref="Meldanix.Unity.DocumentPropertiesModifier" />.
        /// </summary>
        public void ApplyChanges()
        {
            VerifyNotApplied();
            // With no document date there is nothing to send, so no server call is made; the
            // modifier is still marked applied.
            if (DocumentDate != null)
            {
                Application.CoreContext.DocumentServiceAccess.ApplyPropertyChanges(this);
            }

            // Marked applied even when no call was made, so every modifier can be used exactly
            // once.
            ChangesApplied();
        }

        private void ChangesApplied()
        {
            _isApplied = true;
        }

        private void VerifyNotApplied()
        {
            if (_isApplied)
            {
                // A second ApplyChanges is reported as use of a disposed object.
                throw Exceptions.ObjectDisposed(this);
            }
        }
    }
}
