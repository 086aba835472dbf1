using System;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Exception thrown when an external object does not have a valid ID.
	/// </summary>
	[Serializable()]
	internal class InvalidExternalObjectIdException : UnityAPIException
	{
		/// <summary>
		/// Serialization constructor, needed so the exception can be deserialized under
		/// [Serializable].
		/// </summary>
		protected InvalidExternalObjectIdException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The message is fixed, so callers cannot pass the ID that was rejected.
		/// </summary>
		internal InvalidExternalObjectIdException() : base("External objects must have a non-zero ID")
		{
		}
	}
}
