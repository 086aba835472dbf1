/*
 * A log entry stores its time, category, level, message and a new GUID, plus its parent's ID and a
 * list of nested entries that SessionDiagnostics appends to. ToElement serializes the entry and
 * its whole subtree, and passing true marks every entry in that subtree stale. ClearLog(true) then
 * drops entries that are already stale while keeping newer ones.
 */
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.OnDemandDiagnostics
{
	public class SessionDiagnosticsLogEntry
	{
		
		public List<SessionDiagnosticsLogEntry> Children { get; } = new List<SessionDiagnosticsLogEntry>();

		private readonly DateTime _dt;
		private readonly SessionLoggingType _source;
		private readonly string _message;
		private readonly Guid _id;
		private readonly string _parentid;
		private readonly long _level;
		private bool _isstale;

		public SessionDiagnosticsLogEntry(SessionLoggingType source, long level, string message, SessionDiagnosticsLogEntry parent)
		{
			_dt = DateTime.Now;
			_source = source;
			_message = message;
			_level = level;
			_id = Guid.NewGuid();
			// A top-level entry gets an empty ParentID.
			_parentid = parent?.ID ?? string.Empty;
		}


		public string ParentID
		{
			get { return _parentid; }
		}

		public string ID
		{
			get { return _id.ToString(); }
		}

		public bool IsStale
		{
			get { return _isstale; }
		}

		public bool IsActiveParent { get; set; }


		public Element ToElement(bool stale)
		{
			// Stale can only turn on; a later call with false keeps it set.
			_isstale |= stale;

			var logentry = new Element();
			// The time is written as local-time ticks.
			logentry.SetProperty("dt", _dt.Ticks);
			logentry.SetProperty("source", _source);
			logentry.SetProperty("level", _level);
			logentry.SetProperty("message", _message);
			logentry.SetProperty("id", _id.ToString());
			logentry.SetProperty("parentid", ParentID.ToString());

			var child = new ElementList();
			foreach (var c in Children)
			{
				child.Add(c.ToElement(stale));
			}
			logentry.SetProperty("children", child);
			return logentry;
		}

	}//SessionDiagnosticsLogEntry
} // Meldanix.Core.OnDemandDiagnostics
