/*
 * Converts a workflow model to and from an Element; its two properties lack ElementField, so
 * Serialize and Deserialize copy them by hand under workflowSystemTasks and isInWorkflow after the
 * builder runs.
 */
using System;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
	[ElementClass(ElementSerialization.None)]
	public class WorkflowModel
	{
		public ElementList WorkflowSystemTasks { get; set; }
		public bool IsInWorkflow { get; set; }

		public static Element Serialize(WorkflowModel d)
		{
			Element ret = _workflowModelBuilder.CreateElement(d);
			ret["workflowSystemTasks"] = d.WorkflowSystemTasks;
			ret["isInWorkflow"] = d.IsInWorkflow;
			return ret;
		}

		public static WorkflowModel Deserialize(IElement element)
		{
			Element ele = (Element)element;
			WorkflowModel d = _workflowModelBuilder.CreateFromElement(ele);
			d.WorkflowSystemTasks = ele["workflowSystemTasks"] as ElementList;
			// Convert.ToBoolean gives false for a null value, and the as cast above leaves the
			// task list null when the value is not an ElementList.
			d.IsInWorkflow = Convert.ToBoolean(ele["isInWorkflow"]);
			return d;
		}

		private static ElementBuilder<WorkflowModel> _workflowModelBuilder = ElementBuilderFactory.GetElementBuilder<WorkflowModel>();
	}
}
