using System;

using Meldanix.Unity.WorkView;

namespace Meldanix.Unity
{
    /// <summary>
    /// The event arguments passed to the <see cref="Application.AddModifyKeywordsFinishing"/>
    /// and <see cref="Application.AddModifyKeywordsFinished"/> events.
    /// </summary>
    /// <remarks>
    /// <seealso cref="Application.AddModifyKeywordsFinishing"/>
    /// <seealso cref="Application.AddModifyKeywordsFinished"/>
    /// </remarks>
    public class DocumentAddModifyKeywordsEventArgs : EventArgs, IStatusMessageEventArgs
    {
        /// <summary>
        /// Gets the <see cref="WorkView.DocumentKeywordPanel"/> passed along in the
        /// <see cref="Application.AddModifyKeywordsStarting"/> event.  This allows the consumer to view
        /// the values both before and after the panel has been displayed to the user.
        /// </summary>
        /// <value>
        /// The <see cref="WorkView.DocumentKeywordPanel"/> from the 
        /// <see cref="Application.AddModifyKeywordsStarting"/> event.
        /// </value>
        public DocumentKeywordPanel OriginalKeywordPanel { get; }


        /// <summary>
        /// Gets the keyword panel as it stands after being displayed to the user.
        /// </summary>
        /// <value>
        /// A <see cref="WorkView.DocumentKeywordPanel"/> which is editable.
        /// </value>
        public DocumentKeywordPanel KeywordPanel { get; }

        /// <summary>
        /// Gets the results of the event which are returned to Unity for processing.
        /// </summary>
        /// <value>
        /// A <see cref="DocumentAddModifyKeywordsEventResults"/> containing the
        /// results returned to Unity.
        /// </value>
        public DocumentAddModifyKeywordsEventResults Results { get; }

        /// <summary>
        /// The default is Continue; if a script never sets a result, processing goes on.
        /// </summary>
        private DocumentAddModifyKeywordsScriptResult _scriptResult = DocumentAddModifyKeywordsScriptResult.Continue;

        /// <summary>
        /// Gets or sets the script result, which indicates how Unity will respond once the
        /// script is finished executing.
        /// </summary>
        /// <value>
        /// The <see cref="DocumentAddModifyKeywordsScriptResult"/> to be returned to Unity.
        /// </value>
        public DocumentAddModifyKeywordsScriptResult ScriptResult
        {
            get
            {
                return _scriptResult;
            }
            set
            {
                // Null is refused, so ScriptResult is never null.
                if (value == null)
                    throw ArgumentExceptions.ObjectNull("value");
                _scriptResult = value;
            }
        }

		/// <summary>
		/// The <see cref="StatusMessage"/> passed to the event can be set
		/// by the client event in order to return a specific message type.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

        internal DocumentAddModifyKeywordsEventArgs(DocumentKeywordPanel originalKeywordPanel, DocumentKeywordPanel keywordPanel)
        {
            OriginalKeywordPanel = originalKeywordPanel;
            KeywordPanel = keywordPanel;
            // The results wrap the edited panel, not the original one, so updates start from what
            // the user entered.
            Results = new DocumentAddModifyKeywordsEventResults(keywordPanel);
            this.StatusMessage = new StatusMessage();
        }

    }

    /// <summary>
    /// The results from the <see cref="Application.AddModifyKeywordsFinishing"/> or 
    /// <see cref="Application.AddModifyKeywordsFinished"/> events.
    /// </summary>
    public class DocumentAddModifyKeywordsEventResults
    {
        /// <summary>
        /// Gets the updates to be made the keyword records, and document name and date,
        /// in the <see cref="DocumentAddModifyKeywordsEventArgs"/>
        /// </summary>
        /// <value>
        /// The updates for the document being imported.
        /// </value>
        public DocumentKeywordPanelUpdates KeywordPanelUpdates { get; }


        /// <summary>
        /// The constructor for <see cref="DocumentAddModifyKeywordsEventResults"/>
        /// </summary>
        /// <param name="keywordPanel">The <see cref="DocumentKeywordPanel"/> containing
        ///   the updates to be stored.</param>
        internal DocumentAddModifyKeywordsEventResults(DocumentKeywordPanel keywordPanel)
        {
            KeywordPanelUpdates = new DocumentKeywordPanelUpdates(keywordPanel);
        }

    }

    /// <summary>
    /// The <see cref="DocumentAddModifyKeywordsScriptResult"/> is a handle indicating the
    /// continuation or termination of a Workflow in response to a script.
    /// </summary>
    public class DocumentAddModifyKeywordsScriptResult
    {
        /// <summary>
        /// Gets a result indicating that Unity should continue.
        /// </summary>
        /// <value>
        /// The result indicating that Unity should continue once the script is
        /// complete.
        /// </value>
        public static DocumentAddModifyKeywordsScriptResult Continue { get { return new DocumentAddModifyKeywordsScriptResult(InternalExecutionStatus.Continue); } }

        /// <summary>
        /// Gets a result indicating that Unity should cancel.
        /// </summary>
        /// <value>
        /// The result indicating that Unity should cancel once the script is
        /// complete.
        /// </value>
        public static DocumentAddModifyKeywordsScriptResult Cancel { get { return new DocumentAddModifyKeywordsScriptResult(InternalExecutionStatus.Cancel); } }

        /// <summary>
        /// The script execution status for the <see cref="Application.AddModifyKeywordsFinished"/>
        /// and <see cref="Application.AddModifyKeywordsFinishing"/> events.
        /// </summary>
        /// <value>
        /// The execution status/result to be returned to Unity.
        /// </value>
        internal long ExecutionStatus
        {
            get
            {
                return (long)_status;
            }
        }

        private readonly InternalExecutionStatus _status;

        /// <summary>
        /// Private, so Continue and Cancel are the only values callers can create.
        /// </summary>
        private DocumentAddModifyKeywordsScriptResult(InternalExecutionStatus internalStatus)
        {
            _status = internalStatus;
        }
    }
}
