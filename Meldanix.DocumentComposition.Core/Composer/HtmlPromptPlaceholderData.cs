/*
 * Placeholder data that is always plain text with an empty-string value, carrying only an EForm ID
 * and field name for other code to read.
 */
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
	internal class HtmlPromptPlaceholderData : PlaceholderData, IHtmlPromptPlaceholderData
	{
		public override Shared.PlaceholderContents PlaceholderContents
		{
			get { return Shared.PlaceholderContents.PlainText; }
		}

		protected override object getValue()
		{
			return string.Empty;
		}

		#region Properties

		public long EFormID
		{
			get;
			set;
		}

		public string EFormFieldName
		{
			get;
			set;
		}

		#endregion // Properties
	}
}
