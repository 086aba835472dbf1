/*
 * Raised when a generator's configured form template no longer exists; it passes a fixed message,
 * its own error code and 0L to the base exception type.
 */
using System;
using MeldanixException = Meldanix.Types.MeldanixException;

namespace Meldanix.Core.Configuration.ItemGenerators.Exceptions
{
	[Serializable]
	public class ItemGenMissingFormTemplateException : MeldanixException
	{
		public ItemGenMissingFormTemplateException(string name) : base(CreateMessage(name), "ITEMGEN_MISSING_FORM_TEMPLATE_DOC", 0L)
		{ }

		private static String CreateMessage(String name)
		{
			return "The generator is configured to use a form template that does not exist.  The form template may have been deleted.";
		}
	}
}
