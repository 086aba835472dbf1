/*
 * Builds ebRIM registry responses and maps their status URN to IHEStatusType. Only the exact
 * Success URN reads as Success; any other value, null included, reads as Failure.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels
{
    /// <summary>An ebRIM registry response: its status URN and the errors it carries.</summary>
    public class RegistryResponseModel : IRegistryResponse
    {
        public const string SuccessStatus = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success";
        public const string FailureStatus = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure";
        public const string ErrorSeverity = "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Error";

        /// <summary>
        /// RegistryResponseStatus stays null here, so StatusType reads Failure until the Success
        /// URN is assigned.
        /// </summary>
        public RegistryResponseModel()
        {
            RegistryErrors = Enumerable.Empty<IRegistryError>();
        }

        /// <summary>A failure response carrying the exception's message as its one error.</summary>
        public RegistryResponseModel(RepositoryException exception)
        {
            RegistryResponseStatus = FailureStatus;
            RegistryErrors = new List<IRegistryError>
            {
                new RegistryErrorModel
                {
                    // ErrorCode is the name of the exception's IHEStatusType, for example
                    // XDSDocumentUniqueIdError for DocumentUniqueIDException, and CodeContext is
                    // its message.
                    Severity = ErrorSeverity,
                    ErrorCode = exception.ErrorType.ToString(),
                    CodeContext = exception.Message
                }
            };
        }

        public string RegistryResponseStatus { get; set; }

        public IHEStatusType StatusType
        {
            // String == compares ordinally and is case-sensitive, so a Success URN that differs
            // only in case gives Failure.
            get { return RegistryResponseStatus == SuccessStatus ? IHEStatusType.Success : IHEStatusType.Failure; }
        }

        public IEnumerable<IRegistryError> RegistryErrors { get; set; }
    }
}
