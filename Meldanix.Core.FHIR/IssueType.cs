/*
 * Issue categories named after FHIR issue types, each with an explicit long value. Invalid is
 * zero, so an unset value reads as Invalid, not Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum IssueType : long
	{
		Invalid = 0,
		Structure = 1,
		Required = 2,
		Value = 3,
		Invariant = 4,
		Security = 5,
		Login = 6,
		Unknown = 7,
		Expired = 8,
		Forbidden = 9,
		Suppressed = 10,
		Processing = 11,
		NotSupported = 12,
		Duplicate = 13,
		NotFound = 14,
		TooLong = 15,
		CodeInvalid = 16,
		Extension = 17,
		TooCostly = 18,
		BusinessRule = 19,
		Conflict = 20,
		Incomplete = 21,
		Transient = 22,
		LockError = 23,
		NoStore = 24,
		Exception = 25,
		Timeout = 26,
		Throttled = 27,
		Informational = 28,
	}
}
