/*
 * Provides a Unity Form input that supplies nothing. Keyword values and attachments come back as
 * empty collections, the other lookups yield null, and each Try method returns true, so every
 * lookup reports success with no data.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
	internal class EmptyFormInput : UnityFormInput
	{
		public override IEnumerable<KeywordValue> GetKeywordValues()
		{
			return new List<KeywordValue>();
		}

		public override IEnumerable<AttachedFile> GetAttachments( AttachmentFormField attachmentField )
		{
			return new AttachedFile[0];
		}

		public override bool TryGetRepeaterValues( RepeaterFormField repeater, out long repeaterItemKey, out List<RepeaterItem> items )
		{
			repeaterItemKey = 0;
			// The items list is null rather than empty, so callers receive success with no list to
			// enumerate.
			items = null;
			return true;
		}

		public override bool TryGetSignatureValue( SignatureFormField signature, out SignatureValue value )
		{
			value = null;
			return true;
		}

		public override bool TryGetValue( FormField field, out FieldValue value )
		{
			value = null;
			return true;
		}

		public override bool TryGetNestedTableInstance( NestedTableFormField nestedTableField, out NestedTableInstance instance )
		{
			instance = null;
			return true;
		}

		public override string GetLanguageCode()
		{
			return null;
		}
	}
}
