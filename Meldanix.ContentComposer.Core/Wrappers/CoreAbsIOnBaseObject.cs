/*
 * Wraps an IOnBaseObject and serializes it to message content, returning the result wrapped as
 * CoreAbsIMessageContent.
 */
using Meldanix.Core;
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsIOnBaseObject : ICoreAbsIOnBaseObject
	{
		private readonly IOnBaseObject _object;

		public CoreAbsIOnBaseObject( IOnBaseObject obObject )
		{
			_object = obObject;
		}
		
		public ICoreAbsIMessageContent GetMessageContent( ISession session, ICoreAbsEISSerializationRule serializationRule, ICoreAbsSerializerOptions serializerOptions )
		{
			// The arguments are cast back to Meldanix.Core.Session and to the CoreAbs wrapper
			// classes to recover the core objects. Any other implementation of these interfaces
			// fails with InvalidCastException.
			return new CoreAbsIMessageContent(_object.GetMessageContent(
					(Meldanix.Core.Session)session, 
					((CoreAbsEISSerializationRule)serializationRule).WrappedObject, 
					((CoreAbsSerializerOptions)serializerOptions).WrappedObject
				));
		}
	}
}
