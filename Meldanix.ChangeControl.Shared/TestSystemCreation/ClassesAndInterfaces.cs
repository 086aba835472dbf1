using System;
using System.ComponentModel;
using System.Security.Principal;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Legacy = Meldanix.Core;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// Bitness of a test system; Unknown comes first, so it is the default.
    /// </summary>
    public enum TscBitness
    {
        Unknown,
        ThirtyTwo,
        SixtyFour
    }

    /// <summary>
    /// A Logger definition that is used to encapsulate the old Test System Creation logger.
    /// </summary>
    public interface ITestSystemCreationLogger
    {

        /// <summary>
        /// Marks the step the test system creation has reached.
        /// </summary>
        void SetCurrentStep(TestSystemCreationStep step);

        /// <summary>
        /// Sets the progress of the current step.
        /// </summary>
        /// <param name="totalItems">Total number of items in this step.</param>
        /// <param name="currentItem">The current item being processed.</param>
        /// <param name="stepDetails">Any additional details on this step.</param>
        void SetSubStepProgress(long totalItems, long currentItem, string stepDetails);

        /// <summary>
        /// Writes an error event to the logger.  Any error event that also validates against the exception
        /// pattern will write to the association logger
        /// </summary>
        /// <param name="error">The error to log.</param>
        void WriteError(string error);

        /// <summary>
        /// Writes an exception to the logging system.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        /// <param name="messageBeforeException">The message to write before the exception message.</param>
        void WriteException(Exception ex, string messageBeforeException = null);

        /// <summary>
        /// Writes an information message.
        /// </summary>
        /// <param name="infoMessage">The information event to log.</param>
        void WriteInfo(string infoMessage);

        /// <summary>
        /// Writes a message to the debug logger.
        /// </summary>
        /// <param name="debugMessage">The message to log.</param>
        void WriteDebug(string debugMessage);
    }

    /// <summary>
    /// A Session generator definition that is used to encapsulate the OnBase session generator.
    /// </summary>
    public interface ISessionFactory
    {
        /// <summary>
        /// Makes a new session on each call.
        /// </summary>
        ISession Create();
    }

    /// <summary>
    /// Runs work under another identity.
    /// </summary>
    public interface IImpersonation
    {
        void ExecuteImpersonated(Action action);

        /// <summary>
        /// Check this before calling ExecuteImpersonated.
        /// </summary>
        bool IsValid();
    }

    public interface ICoreFactory
    {
        /// <summary>
        /// Builds a core wrapper bound to the given session.
        /// </summary>
        IOnBaseCoreWrapper Create(ISession session);
    }

    /// <summary>
    /// Steps reported during test system creation, mostly as started and finished pairs.
    /// </summary>
    public enum TestSystemCreationStep
    {
        /// <summary>
        /// The description holds a string resource key; change it only together with the resource.
        /// </summary>
        [Description("STR_IE_TSC_ATTEMPTINGSTART")]
        ProcessAttempingToStart,

        [Description("STR_IE_TSC_STARTED")]
        ProcessStarted,

        [Description("STR_IE_TSC_FINISHED")]
        ProcessFinished,
        
        /// <summary>
        /// Steps with no description have no resource key to show.
        /// </summary>
        CopyRowsStarted,

        CopyRowsFinished,

        CopyReferencedDocumentsStarted,

        CopyReferencedDocumentsFinished,

        ProcessingExternalFiles,
        ProcessingExternalFilesFinished,

        RunCustomQueriesStarted,
        RunCustomQueriesFinished,

        DocumentTypeRetrievalStart,
        DocumentTypeRetrievalFinished
    }
}
