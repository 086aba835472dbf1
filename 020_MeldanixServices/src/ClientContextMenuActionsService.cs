using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "ContextMenuActions" requests of its document context menu's pages.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "ContextMenuActions")]
	public class ClientContextMenuActionsService : ServiceClassBase
	{
		/// <summary>
		/// The note types that the session can see (typeID, typeName), for the add note page.
		/// </summary>
		[ServiceMethod("GetNoteTypes")]
		[ServiceParameter("noteTypeElementList", true, ServiceParameterDirection.Output)]
		private void GetNoteTypes()
		{
			var noteTypes = new ElementList("NoteType");
			foreach (NoteType noteType in NoteType.GetNoteTypes(Session))
			{
				var element = new Element("NoteType");
				element["typeID"] = noteType.ID;
				element["typeName"] = noteType.NameLocalized;
				noteTypes.Add(element);
			}
			SoaResponse.AddParameter("noteTypeElementList", noteTypes);
		}
	}
}
