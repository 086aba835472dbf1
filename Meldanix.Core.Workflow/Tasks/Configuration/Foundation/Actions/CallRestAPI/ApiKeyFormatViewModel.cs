/*
 * Maps an API key placement format to the localized caption shown for it in a list column. The
 * caption is recomputed from Format on every read, so it always matches the value the constructor
 * stored.
 */
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
	// The view-model that represents a column in the List of key format methods
	public class ApiKeyFormatViewModel
	{
		public ApiKeyFormatViewModel(ApiKeyAuthFormat format)
		{
			Format = format;
		}

		public ApiKeyAuthFormat Format { get; private set; }

		public string Caption
		{
			get
			{
				switch (Format)
				{
					case ApiKeyAuthFormat.QueryString:
						return Strings.GetString("STR_OS_QUERYSTRING", typeof(ApiKeyFormatViewModel).Assembly);
					case ApiKeyAuthFormat.Header:
						return Strings.GetString("STR_OS_HEADER");
					case ApiKeyAuthFormat.Cookie:
						return Strings.GetString("STR_OS_COOKIE");
					// Any format outside the three listed cases gets an empty caption rather than
					// an exception.
					default:
						return string.Empty;
				}
			}
		}
	}
}
