/*
 * Immutable shape of a failed-validation error body read from JSON: a status, type, title and
 * instance for the whole failure, plus an array of Error entries that each add a detail text.
 * Status is held as a string, not a number.
 */
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	class ValidationErrorResponse
	{
		public string Status { get; }
		public string Type { get; }
		public string Title { get; }
		public string Instance { get; }
		public Error[] Errors { get; }

		[JsonConstructor]
		public ValidationErrorResponse(string status, string type, string title, string instance, Error[] errors)
		{
			Status = status;
			Type = type;
			Title = title;
			Instance = instance;
			Errors = errors;
		}
	}

	class Error
	{
		public string Type { get; }
		public string Title { get; }
		public string Instance { get; }
		public string Detail { get; }

		[JsonConstructor]
		public Error(string type, string title, string instance, string detail)
		{
			Type = type;
			Title = title;
			Instance = instance;
			Detail = detail;
		}
	}

}
