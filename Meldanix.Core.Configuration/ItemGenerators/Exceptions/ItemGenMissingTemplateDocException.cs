/*
 * Raised when a generator's configured template document has been deleted, passing a fixed
 * message, its own error code and 0L to the base exception type.
 */
using System;
using MeldanixException = Meldanix.Types.MeldanixException;

namespace Meldanix.Core.Configuration.ItemGenerators.Exceptions
{
	[Serializable]
	public class ItemGenMissingTemplateDocException : MeldanixException
	{
		public ItemGenMissingTemplateDocException(string name) : base(CreateMessage(name), "ITEMGEN_MISSING_TEMPLATE_DOC", 0L)
		{ }

		private static String CreateMessage(String name)
		{
			return "The generator is configured to use a template document, but the template document has been deleted.";
		}
	}
}
