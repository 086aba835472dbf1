using Meldanix.Common.Forms;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
	/// <summary>
	/// A field's default value as workflow supplies it: it carries the wrapped value's data type and
	/// value, and its type marks it as a workflow default rather than stored data.
	/// </summary>
	internal class WorkflowDefaultValueWrapper : FieldValue
	{
		public WorkflowDefaultValueWrapper( FieldValue value )
			: base( value.DataType )
		{
			Value = value.Value;
		}
	}
}
