using Meldanix.WorkView.Internal;
using FenteLor;
using System;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits interaction with data structures for retrieving Component scripts
	/// to be used as API script.
	/// </summary>
	public interface IComponentScript : ICoreObjectIndexedById, IDataObjectContainer<rmcomponentscript>
	{
		/// <summary>
		/// Identifies the component that owns this script.
		/// </summary>
		long ComponentID { get; }

		/// <summary>
		/// The event that runs the script.
		/// </summary>
		ComponentScriptEventType EventType { get; }

		/// <summary>
		/// Raw flag bits.
		/// </summary>
		long Flags { get; }

		/// <summary>
		/// The script source text.
		/// </summary>
		string ScriptText { get; }
	}
}
