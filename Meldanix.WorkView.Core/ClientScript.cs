using FenteLor;
using Meldanix.WorkView.Attributes;
using System;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Class representing a client script
	/// </summary>
	public class ClientScript : BasicDataObjectContainer<rmclientscript>, IClientScript
	{
		public ClientScript(
			rmclientscript dataObject)
			: base(dataObject)
		{

		}

		/// <summary>
		/// Unique ID of script
		/// </summary>
		[DatabaseColumn("scriptid")]
		public long ID
		{
			get { return this.DataObject.scriptid; }
		}

		/// <summary>
		/// ID of screen
		/// </summary>
		[DatabaseColumn("screenid")]
		public long ScreenID
		{
			get { return this.DataObject.screenid; }
		}

		/// <summary>
		/// ID of view
		/// </summary>
		[DatabaseColumn("viewid")]
		public long ViewID
		{
			get { return this.DataObject.viewid; }
		}

		/// <summary>
		/// ID of field
		/// </summary>
		[DatabaseColumn("fieldid")]
		public long FieldID
		{
			get { return this.DataObject.fieldid; }
		}

		/// <summary>
		/// Scope 
		/// </summary>
		[DatabaseColumn("scopetype")]
		public ScriptScope ScopeType
		{
			// The stored number is cast to ScriptScope without a range check, so unknown values
			// pass through unchanged.
			get { return (ScriptScope)this.DataObject.scopetype; }
		}


		/// <summary>
		/// Event Type 
		/// </summary>
		[DatabaseColumn("eventname")]
		public string EventName
		{
			// Stored as a name rather than an enum, so it is matched as text.
			get { return this.DataObject.eventname; }
		}

		/// <summary>
		/// Script Text
		/// </summary>
		[DatabaseColumn("scripttext")]
		public string ScriptText
		{
			get { return this.DataObject.scripttext; }
		}
	}
}
