using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Integrations.MessageBroker
{
	/// <summary>
	/// Represents a message client.  A client can "publish" or "subscribe" to a project.  
	/// </summary>
	public class MessageClient
		: DataObjectContainer<eismbclient>, IDataIndexedById, ICoreObjectIndexedById
	{
		/// <summary>
		/// default constructor
		/// </summary>
		public MessageClient()
		{ }

		/// <summary>
		/// default constructor
		/// </summary>
		/// <param name="clientDataObject"></param>
		public MessageClient(eismbclient clientDataObject)
			: base(clientDataObject)
		{
			// The base constructor already receives the same object. Assigning it again here
			// leaves the container holding exactly the row it was given.
			dataObject = clientDataObject;
		}
		/// <summary>
		/// Database's client identifer
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.eisclientnum;
			}
		}

		/// <summary>
		/// Identifies the batch number for the group of messages that have been created to match the now command batch number.
		/// May now always be used for batching a message type for clients that have different message implementation (such as NOW Comments for Workview)
		/// </summary>
		public long BatchNum
		{
			get
			{
				return dataObject.batchnum;
			}
		}

		/// <summary>
		/// Timestamp of when the client first connected to the Message Broker
		/// </summary>
		public DateTime LogDate
		{
			get
			{
				return dataObject.logdate;
			}
		}

		/// <summary>
		/// IP Address of the client.
		/// </summary>
		public string IPAddress
		{
			get
			{
				return dataObject.ipaddress;
			}
		}

		/// <summary>
		/// Machine name that the client resides on.  For example, the web server's name for a Workview Client.
		/// </summary>
		public string MachineName
		{
			get
			{
				return dataObject.machinename;
			}
		}

		/// <summary>
		/// Optional name that is part of the client's metadata (mainly for user-created clients).
		/// Can be used for triggering messages to this specific client if the hostname and ip address are insufficient (see the "Client" parameter of the EIS.Message.SendMessage)
		/// If left blank, the key used is the hostname:ip address pair. 
		/// If name is given, users can send messages to that name without the hostname and IP.
		/// </summary>
		public string ExternalClientName
		{
			get
			{
				return dataObject.externalclientname;
			}
		}

		public override string ToString()
		{
			if (string.IsNullOrWhiteSpace(ExternalClientName))
			{
				return string.Format(
					"{0} ({1}) [{2}]",
					MachineName,
					IPAddress,
					ID);
			}
			else
			{
				return string.Format(
					"{0} : {1} ({2}) [{3}]",
					ExternalClientName,
					MachineName,
					IPAddress,
					ID);
			}
		}
	}
}
