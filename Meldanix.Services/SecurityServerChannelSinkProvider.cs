/*
 * Builds SecurityServerChannelSink objects by wrapping the sink that the next provider in the
 * chain creates. Next must be set before CreateSink is called, or CreateSink throws.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;

namespace Meldanix.Services
{
	internal class SecurityServerChannelSinkProvider : IServerChannelSinkProvider
	{
		private IServerChannelSinkProvider _nextProvider;

		/// <summary>
		/// Both constructors ignore their arguments. The properties/providerData form is the
		/// signature that remoting configuration uses to create sink providers.
		/// </summary>
		public SecurityServerChannelSinkProvider(
			IDictionary properties, ICollection providerData)
		{
		}

		public SecurityServerChannelSinkProvider()
		{
		}

		#region IServerChannelSinkProvider Members

		public IServerChannelSink CreateSink(IChannelReceiver channel)
		{
			if (_nextProvider == null)
			{
				throw new InvalidOperationException(
					"Cannot create new sink, SecurityServerChannelSinkProvider requires the next sink provider.");
			}
			return new SecurityServerChannelSink(_nextProvider.CreateSink(channel));
		}

		public IServerChannelSinkProvider Next
		{
			get { return _nextProvider; }
			set { _nextProvider = value; }
		}

		public void GetChannelData(IChannelDataStore channelData)
		{
		}

		#endregion
	}
}
