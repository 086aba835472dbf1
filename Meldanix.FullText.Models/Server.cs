using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Meldanix.Common.Core.FullText;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// A full-text server (a hsftserver row). Its name is its signature,
	/// "ID={workstation};ServerName={machine};HostApplicationName={host};Port={port}", which is
	/// how a starting server finds its own row.
	/// </summary>
	public class Server : DataObjectContainer<hsftserver>, ICoreObjectIndexedById, ICoreObjectIndexedByName
	{
		private string _serverName;
		private string _hostApplicationName;

		public long ID
		{
			get { return dataObject.ftservernum; }
			set { dataObject.ftservernum = value; }
		}

		/// <summary>
		/// The workstation the server runs on.
		/// </summary>
		public long WorkstationID
		{
			get { return dataObject.ftserverid; }
			set { dataObject.ftserverid = value; updateName(); }
		}

		/// <summary>
		/// The base address of the server's services.
		/// </summary>
		public Uri Address
		{
			get { return string.IsNullOrEmpty(dataObject.ftserveraddress) ? null : new Uri(dataObject.ftserveraddress); }
			set { dataObject.ftserveraddress = value?.ToString(); updateName(); }
		}

		/// <summary>
		/// The server's signature (see the class).
		/// </summary>
		public string Name
		{
			get { return dataObject.serverfriendlyname; }
			set { dataObject.serverfriendlyname = value; }
		}

		/// <summary>
		/// The machine the server runs on.
		/// </summary>
		public string ServerName
		{
			get { return _serverName ?? namePart("ServerName"); }
			set { _serverName = value; updateName(); }
		}

		/// <summary>
		/// The application that hosts the server.
		/// </summary>
		public string HostApplicationName
		{
			get { return _hostApplicationName ?? namePart("HostApplicationName"); }
			set { _hostApplicationName = value; updateName(); }
		}

		public ServerFlags Flags
		{
			get { return (ServerFlags)dataObject.flags; }
			set { dataObject.flags = (long)value; }
		}

		public HandlerType HandlerType
		{
			get { return (HandlerType)dataObject.handlertype; }
			set { dataObject.handlertype = (long)value; }
		}

		public long MaxResults
		{
			get { return dataObject.maxresults; }
			set { dataObject.maxresults = value; }
		}

		public long MinScore
		{
			get { return dataObject.minscore; }
			set { dataObject.minscore = value; }
		}

		/// <summary>
		/// The server's last heartbeat (UTC).
		/// </summary>
		public DateTime Pulse
		{
			get { return dataObject.ftserverheartbeat; }
			set { dataObject.ftserverheartbeat = value; }
		}

		private string namePart(string key)
		{
			string prefix = key + "=";
			return (Name ?? string.Empty).Split(';').FirstOrDefault(p => p.StartsWith(prefix, StringComparison.Ordinal))?.Substring(prefix.Length);
		}

		private void updateName()
		{
			Name = string.Format(CultureInfo.InvariantCulture, "ID={0};ServerName={1};HostApplicationName={2};Port={3}",
				WorkstationID, ServerName, HostApplicationName, Address?.Port);
		}
	}
}
