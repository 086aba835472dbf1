/*
 * Signals that a named generator cannot run until the application pool is recycled because it uses
 * recently created items; the name is placed in the message text.
 */
using System;
using MeldanixException = Meldanix.Types.MeldanixException;

namespace Meldanix.Core.Configuration.ItemGenerators.Exceptions
{
	[Serializable]
	public class ItemGenExecReqAppPoolRecycleException : MeldanixException
	{
		public ItemGenExecReqAppPoolRecycleException(String name) : base(CreateMessage(name), "ITEMGEN_REQUIRES_APP_POOL_RECYCLE", 0L)
		{ }

		private static String CreateMessage(String name)
		{
			return "The generator uses items that were recently created. The generator cannot be executed until the application pool is recycled. Generator " + name + " has caused this issue";
		}
	}
}
