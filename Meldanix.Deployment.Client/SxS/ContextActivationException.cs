using System;

namespace Meldanix.Deployment.Client.SxS
{
	/// <summary>
	/// An exception related to the creation or activation of an Activation Context.
	/// </summary>
	[Serializable]
	internal class ContextActivationException : Exception
	{
		/// <summary>
		/// Constructs a new ContextActivationException.
		/// </summary>
		/// <param name="message"></param>
		public ContextActivationException(string message) : base(message)
		{
		}
	}
}
