using System;
using System.Collections.Generic;

namespace Meldanix.Canvas.Automation
{
    [Serializable]
    public class ShowFolderAction : UpopAction, ISupportUriSharing
    {
        public long FolderID { get; set; }

        public override object GetHash()
        {
            return string.Join("|", FolderID);
        }

        public string ResolveUri()
        {
            // Folder 8 gives folderId=8 and a signature over "ShowFolderAction:8".
            return "onbase://folder/show/?" + "folderId=" + FolderID + "&Sig=" + ComputeSignature();
        }
    }
}
