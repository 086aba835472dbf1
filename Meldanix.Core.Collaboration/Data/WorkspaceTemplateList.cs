/*
 * Serializable XML list of WorkspaceTemplate objects, written under a WorkspaceTemplateList root
 * element.
 */
using Meldanix.Data.Legacy;
using System;
using System.Xml.Serialization;

namespace Meldanix.Core.Collaboration.Data
{
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceTemplateList", Namespace = "")]
    public class WorkspaceTemplateList : DataObjectList<WorkspaceTemplate>
    {
    }
}
