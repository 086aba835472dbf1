/*
 * Event argument type with no data, marking that a service stopped.
 */
using System;

namespace Meldanix.Core.AdvancedAdmin.Common.Events
{
	[Serializable] 
	public class ServiceStoppedEventArgs : EventArgs
	{
		public ServiceStoppedEventArgs()
		{
		}
	}
}
