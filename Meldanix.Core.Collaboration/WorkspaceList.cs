using System;
using System.Xml.Serialization;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Base type for containers of <see cref="Workspace"/> objects.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceList", Namespace = "")]
    public class WorkspaceList : DataObjectList<Workspace>
    {

    }
}
