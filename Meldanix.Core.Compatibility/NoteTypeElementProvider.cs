/*
 * Lists note types, either a single note type found by ID or every note type visible to the
 * session. The ID overload resolves the "notetype" context through NoteType.GetNoteTypes and
 * passes null for "none" and empty contexts. The object overload then adds one element per note
 * type; an unrecognised context name gives an empty list.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	/// <summary>
	/// Provides an ElementProvider implementation to retrieve <see cref="NoteType"/> objects. 
	/// </summary>
	internal class NoteTypeElementProvider : ElementProvider
	{
		private static string[] _collections = { "notetype" };
		/// <summary>
		/// Context names are already lowercase here, matching the lowercased switch values
		/// directly.
		/// </summary>
		private static string[] _contexts = { "notetype", "none", "" };

		internal override string[] CollectionTypes
		{
			get { return _collections; }
		}

		internal override string[] ContextTypes
		{
			get { return _contexts; }
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
		{
			switch (contextType.ToLowerInvariant())
			{
				case "notetype":
					{
						// The ID is looked up among the session's note types, and the guard
						// rejects an ID that does not resolve.
						NoteType noteType = NoteType.GetNoteTypes(session).Find(contextID);
						Guard.VerifyArgumentNotNull(noteType, "No NoteType found with ID: " + contextID.ToString());
						return GetElements<Telement, TelementList>(session, contextType, noteType, properties);
					}
				case "none":
				case "":
					return GetElements<Telement, TelementList>(session, contextType, null, properties);
				default:
					// An unknown context name returns an empty "NoteType" list rather than
					// throwing.
					return MakeList<TelementList>(session, "NoteType");
			}
		}

		internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, object context, ElementProviderProperties properties)
		{
			// Created before the switch so unmatched context names still get an initialised empty
			// list.
			TelementList elements = MakeList<TelementList>(session, "NoteType");
			switch (contextType.ToLowerInvariant())
			{
				case "notetype":
					NoteType noteType = Get<NoteType>(context);
					// The "notetype" context always yields exactly one element.
					ElementProviderUtility<Telement, TelementList>.CreateElement(session, noteType, elements);
					break;
				case "none":
				case "":
					// The none and empty contexts list every note type returned for the session.
					foreach (NoteType nt in NoteType.GetNoteTypes(session))
					{
						ElementProviderUtility<Telement, TelementList>.CreateElement(session, nt, elements);
					}
					break;
			}

			return elements;
		}
	}
}
