using System.Collections.Generic;
using Meldanix.Workflow.Unity;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The descriptor an OnCreate Unity script runs with, and the values it hands back.
    /// </summary>
    public interface IWorkViewCreateObjectScriptDescriptor
    {
        IApplication Application { get; set; }

        IObject Object { get; set; }

        IObject ContextObject { get; set; }

        ICoreObjectList<IAttributeValue> DefaultValues { get; set; }

        UnityScriptPropertyBag SessionPropertyBag { get; set; }

        bool CancelAction { get; set; }

        string ReturnMessage { get; set; }

        IAttributeValueList ModifiedAttributeValues { get; set; }

        Dictionary<long, string> ClearedAttributeValues { get; set; }

        bool Activate { get; set; }
    }
}
