/*
 * Error contract returned through IActionResult, with DeficiencyError as an immutable
 * implementation.
 */
namespace Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter
{
    public interface IError {
        string Description { get; }
        string ErrorCode { get; }
    }
    public sealed class DeficiencyError : IError
    {
        public string Description {get;}
        public string ErrorCode {get;}

        /// <summary>
        /// The second argument becomes ErrorCode. Both values are stored exactly as given,
        /// including null.
        /// </summary>
        public DeficiencyError(string description, string externalErrorCode)
        {
            Description = description;
            ErrorCode = externalErrorCode;
        }
    }
}
