using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Runtime.Serialization;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>Thrown when a base exception occurs within the mediical records application.</summary>
    public class MedicalRecordsException : ApplicationException
    {
        #region Constructors

        /// <summary>Default exception constructor</summary>
        public MedicalRecordsException()
        {
        }

        /// <summary>Constructor which receives a string called message</summary>
        /// <param name="message">string</param>
        public MedicalRecordsException(string message) : base(message)
        {
        }

        /// <summary>Constructor which receives a Serialization info object and a serialization context object</summary>
        /// <param name="info">
        /// 	<see cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// </param>
        /// <param name="context">
        /// 	<see cref="T:System.Runtime.Serialization.StreamingContext" />
        /// </param>
        public MedicalRecordsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>Constructor which receives a message and an Exception object</summary>
        public MedicalRecordsException(string message, Exception exception) : base(message, exception)
        {
        }

        #endregion
    }

    /// <summary>
    /// Medical Records no permission to act on exception.
    /// </summary>
    public class MedicalRecordsNoPermissionException : MedicalRecordsException
    {
        /// <summary>
        /// Each subclass sets its own fixed HResult, so callers can tell the errors apart by code.
        /// Set after the base constructor runs, which also overrides any value restored from
        /// serialization.
        /// </summary>
        const int HRESULT = -2147449087;

        public MedicalRecordsNoPermissionException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsNoPermissionException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsNoPermissionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsNoPermissionException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// Medical Records invalid option exception.
    /// </summary>
    public class MedicalRecordsInvalidOptionException : MedicalRecordsException
    {
        /// <summary>
        /// The next code in the same sequence as the no permission exception; the two change
        /// analyst exceptions inherit it.
        /// </summary>
        const int HRESULT = -2147449086;

        public MedicalRecordsInvalidOptionException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsInvalidOptionException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsInvalidOptionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsInvalidOptionException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// The chart is already assigned to an analyst.
    /// </summary>
    public class MedicalRecordsAnalystAssignedException : MedicalRecordsException
    {
        /// <summary>
        /// Code for a chart already assigned to an analyst. It must stay distinct from the coder
        /// and QA assignment codes.
        /// </summary>
        const int HRESULT = -2147449085;

        public MedicalRecordsAnalystAssignedException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsAnalystAssignedException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsAnalystAssignedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsAnalystAssignedException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// The chart is already assigned to a coder.
    /// </summary>
    public class MedicalRecordsCoderAssignedException : MedicalRecordsException
    {
        const int HRESULT = -2147449084;

        public MedicalRecordsCoderAssignedException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsCoderAssignedException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsCoderAssignedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsCoderAssignedException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// The chart is already assigned to a QA Analyst.
    /// </summary>
    public class MedicalRecordsQAAssignedException : MedicalRecordsException
    {
        const int HRESULT = -2147449083;

        public MedicalRecordsQAAssignedException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsQAAssignedException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsQAAssignedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsQAAssignedException(string message, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// Thrown when there is a MACHINE level error when reviewing or Tx a chart.
    /// </summary>
    public class MedicalRecordsBadConfigurationException : MedicalRecordsException
    {
        /// <summary>
        /// This type and the ones after it have only message constructors. There is no
        /// serialization constructor, so the HResult is set only for new instances.
        /// </summary>
        const int HRESULT = -2147449082;

        public MedicalRecordsBadConfigurationException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsBadConfigurationException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// Thrown when a document in inaccessible due to the document or document type resiging on 
    /// a form in which the user does not have access to.
    /// </summary>
    public class MedicalRecordsDocumentInaccessibleToUserException : MedicalRecordsException
    {
        const int HRESULT = -2147449081;

        public MedicalRecordsDocumentInaccessibleToUserException()
        {
            this.HResult = HRESULT;
        }
        public MedicalRecordsDocumentInaccessibleToUserException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
    }
    /// <summary>
    /// Thrown when a user attempts to change the document type on a medical record document that has an incomplete form.
    /// </summary>
    public class MedicalRecordsIncompleteFormDocumentTypeChangeException : MedicalRecordsException
    {
        const int HRESULT = -2147449080;

        public MedicalRecordsIncompleteFormDocumentTypeChangeException()
        {
            this.HResult = HRESULT;
        }

        public MedicalRecordsIncompleteFormDocumentTypeChangeException(string message)
            : base(message)
        {
            this.HResult = HRESULT;
        }
    }

    /// <summary>
    /// Sets no HResult of its own, so it keeps the default from ApplicationException.
    /// </summary>
    public class MedicalRecordsTranscriptionContainsMissingDataIdentifierException : MedicalRecordsException
    {
        public MedicalRecordsTranscriptionContainsMissingDataIdentifierException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Shares the invalid option HResult through its base class, so the code alone does not set it
    /// apart from its parent.
    /// </summary>
    public class MedicalRecordsChangeAnalystException : MedicalRecordsInvalidOptionException
    {
        public MedicalRecordsChangeAnalystException(string message)
            : base(message)
        { }
    }
    public class MedicalRecordsChangeReanalystException : MedicalRecordsInvalidOptionException
    {
        public MedicalRecordsChangeReanalystException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Thrown when a chart is not assigned to the current user, but user tries to process that chart
    /// </summary>
    public class MedicalRecordsChartNotAssignedToCurrentUserException : MedicalRecordsException
    {
        /// <summary>
        /// Also keeps the default HResult, so callers must check the exception type to identify it.
        /// </summary>
        public MedicalRecordsChartNotAssignedToCurrentUserException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Thrown when there is a MRM exception when performing operations related to chart and document deficiency interactions with the Meldanix.Core.Healthcare.EhrDeficiencyAdapter.  For example, when removing deficiencies in the EhrDeficiencyAdapter.
    /// </summary>
    public class MedicalRecordsEhrDeficiencyAdapterException : MedicalRecordsException
    {
        public MedicalRecordsEhrDeficiencyAdapterException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Failed to get a session
    /// </summary>
    public class MedicalRecordsFailedToGetSessionException : MedicalRecordsException
    {
        public MedicalRecordsFailedToGetSessionException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Session was not found
    /// </summary>
    public class MedicalRecordsSessionNotFoundException : MedicalRecordsException
    {
        public MedicalRecordsSessionNotFoundException(string message)
            : base(message)
        { }
    }
}
