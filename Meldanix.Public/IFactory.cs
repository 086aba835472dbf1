/*
 * Creates an instance for a runtime Type and returns it as object for the caller to cast.
 */
using System;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Public
{
	public interface IFactory
	{
		object CreateObject( Type type );
	}
}
