#region Using Directives

using System;
using Meldanix.Canvas.Automation;

#endregion

namespace Meldanix.Unity.Upop
{
    /// <summary>
    /// Generates UPOP objects for opening a document in workflow.
    /// </summary>
    public class OpenDocumentInWorkflowGenerator : UpopGenerator, IUpopFileGenerator, IUpopLinkGenerator
    {
        #region Constants

        /// <summary>
        /// This marks the generic open-in-workflow action as applying to a document.
        /// </summary>
        private const string ContentType = "Document";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Document ID.
        /// </summary>
        public long DocumentID { get; internal set; }

        /// <summary>
        /// Gets the Lifecycle ID.
        /// </summary>
        public long LifecycleID { get; internal set; }

        /// <summary>
        /// Gets the Queue ID.
        /// </summary>
        public long QueueID { get; internal set; }

        #endregion

        #region Internal Constructors

        internal OpenDocumentInWorkflowGenerator()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Validates that the DocumentID, LifecycleID, and QueueID properties hold valid ID numbers.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when Document ID is less than or equal to zero.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when Lifecycle ID is less than or equal to zero.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when Queue ID is less than or equal to zero.</exception>
        protected void Validate()
        {
            // All three IDs default to 0 and can only be set internally. This method throws on the
            // first one that is not positive.
            if (DocumentID <= 0)
            {
                throw new InvalidOperationException("DocumentID must be greater than zero");
            }

            if (LifecycleID <= 0)
            {
                throw new InvalidOperationException("LifecycleID must be greater than zero");
            }

            if (QueueID <= 0)
            {
                throw new InvalidOperationException("QueueID must be greater than zero");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a self-contained UPOP file from the provided data.
        /// </summary>
        /// <returns>
        /// A new UPOP file as a
        /// <see cref="Meldanix.Unity.PageData"/>
        /// object.
        /// </returns>
        public PageData CreateUpopFile()
        {
            // Validation runs first, so an action is never built from unset IDs.
            Validate();
            return CreateUpopFile(LoadActionValues());
        }

        /// <summary>
        /// Creates a UPOP link that contains a single
        /// UPOP action from the provided data.
        /// </summary>
        /// <returns>
        /// The URL of the new UPOP action.
        /// </returns>
        public string CreateUpopLink()
        {
            Validate();
            return CreateUpopLink(LoadActionValues());
        }

        #endregion

        /// <summary>
        /// The generic action carries the document ID in ID, and ContentType tells the receiver
        /// what kind of item that is.
        /// </summary>
        private OpenItemInWorkflowAction LoadActionValues()
        {
            return
                new OpenItemInWorkflowAction
                    {
                        ID = DocumentID,
                        LifecycleID = LifecycleID,
                        QueueID = QueueID,
                        ContentType = ContentType
                    };
        }
    }
}
