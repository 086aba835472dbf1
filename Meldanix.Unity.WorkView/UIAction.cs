using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a base client-side event that occurs when a filter or object is accessed. You can access the events in the Filters and Results tabs of the filter definition screen, in settings called the before actions, when actions, and after actions.
	/// </summary>
	/// <remarks><para/>Mapping of settings in user interface to events in code:
	/// <list type="table">
	///    <listheader>
	///       <term>User interface setting</term>
	///       <description>Event</description>
	///    </listheader>
	///    <item>
	///       <term>"Filter - Activate Filter" Before Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Filter_OnFilterBeforeActionEvent"/></description>
	///    </item>
	///    <item>
	///       <term>"Filter - Activate Filter" When Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Filter_OnFilterWhenActionEvent"/></description>
	///    </item>
	///    <item>
	///       <term>"Filter - Activate Filter" After Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Filter_OnFilterAfterActionEvent"/></description>
	///    </item>
	///    <item>
	///       <term>"Results - Activate the selected result" Before Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Object_OnBeforeOpenByFilterEvent"/></description>
	///    </item>
	///    <item>
	///       <term>"Results - Activate the selected result" When Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Object_OnOpenedByFilterEvent"/></description>
	///    </item>
	///    <item>
	///       <term>"Results - Activate the selected result" After Actions</term>
	///       <description><see cref="UnityScriptWrapper.Meldanix_Unity_WorkView_Object_OnAfterOpenByFilterEvent"/></description>
	///    </item>
	/// </list>
	/// </remarks>
	public abstract class UIAction
	{
		/// <summary>
		/// Each subclass returns one fixed UIActionType, which tells the client-side handler which
		/// action to run.
		/// </summary>
		internal abstract UIActionType UIActionType { get; }
	}

	/// <exclude/>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public sealed class UIActionList : SearchableIndexedList<UIAction>
	{
		/// <exclude/>
		internal UIActionList() { }
	}
}
