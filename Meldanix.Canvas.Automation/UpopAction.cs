using System;
using System.Xml.Serialization;

namespace Meldanix.Canvas.Automation
{
    /// <summary>
    /// One action of a UPOP automation file or link.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ShowDocumentAction))]
    [XmlInclude(typeof(ShowDocumentListAction))]
    [XmlInclude(typeof(ShowFolderAction))]
    [XmlInclude(typeof(OpenItemInWorkflowAction))]
    [XmlInclude(typeof(OpenWorkflowLifecycleAction))]
    [XmlInclude(typeof(OpenWorkviewFilterAction))]
    [XmlInclude(typeof(OpenWorkviewObjectByAttributeAction))]
    [XmlInclude(typeof(OpenWorkviewObjectByIdAction))]
    [XmlInclude(typeof(CreateNewFormAction))]
    [XmlInclude(typeof(CreateWorkviewObjectAction))]
    [XmlInclude(typeof(CustomQueryAction))]
    public abstract class UpopAction
    {
        /// <summary>
        /// A value that stands for the action's contents; equal contents give equal hashes.
        /// </summary>
        public abstract object GetHash();

        /// <summary>
        /// The signature of this action's contents, appended to its link.
        /// </summary>
        protected string ComputeSignature()
        {
            return UpopUtils.ComputeSignature(GetType().Name + ":" + Convert.ToString(GetHash()));
        }
    }
}
