using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// This class is used to represent any rights for actions to be taken within
    /// the viewer itself and or document information.
    /// </summary>
    public class ContextMenuPrivileges
    {
        /// <summary>
        /// Keys keep the exact case they arrive in, and lookups are case-sensitive, so an entry
        /// named "PrintRights" does not grant "printrights".
        /// </summary>
        private Dictionary<string, bool> rightsLookup = new Dictionary<string, bool>();

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ContextMenuPrivileges()
        {
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        public ContextMenuPrivileges(ElementList rightsElementList)
        {
            if (rightsElementList != null)
            {
                foreach (var rightElement in rightsElementList)
                {
                    // Add throws ArgumentException on a repeated name, so one duplicate entry
                    // fails the whole constructor. Convert.ToBoolean turns a null value into false
                    // and throws FormatException on text other than "true"/"false".
                    rightsLookup.Add(Convert.ToString(rightElement.Properties["name"]), Convert.ToBoolean(rightElement.Properties["value"]));
                }
            }
        }

        /// <summary>
        /// Unlike the ElementList constructor, this one has no null check, so a null dictionary
        /// throws before any rights are read.
        /// </summary>
        public ContextMenuPrivileges(StringDictionary stringDictionary)
        {
            foreach (DictionaryEntry kvp in stringDictionary)
            {
                // StringDictionary stores its keys in lower case, so every key added here is lower
                // case whatever case the source used.
                rightsLookup.Add(((string)(kvp.Key)), Convert.ToBoolean(kvp.Value));
            }
        }

        /// <summary>
        /// Every property reads through here, so a right with no entry counts as denied, never as
        /// an error.
        /// </summary>
        private bool GetValueFromLookup(string propertyName)
        {
            if (rightsLookup != null)
            {
                bool retValue;
                if(rightsLookup.TryGetValue(propertyName, out retValue))
                {
                    return retValue;
                }
            }

            // Reached both for a missing key and when the lookup is null, which keeps the "absent
            // means denied" rule in one place.
            return false;
        }

        /// <summary>
        /// Gets If User Can View The Document History of a Document.
        /// </summary>
        public bool DocumentHistoryRights
        {
            get { return GetValueFromLookup("documenthistoryrights"); }
        }

        /// <summary>
        /// Gets if a user can print
        /// </summary>
        public bool HasPrintRights
        {
            get { return GetValueFromLookup("printrights"); }
        }

        /// <summary>
        /// Gets if a user can Add a Note to a Document
        /// </summary>
        public bool AddNoteRights
        {
            get { return GetValueFromLookup("addnoterights"); }
        }

        /// <summary>
        /// Gets if a user can Re-Index a Document.
        /// </summary>
        public bool ReIndexRights
        {
            get { return GetValueFromLookup("reindexrights"); }
        }

        /// <summary>
        /// Gets if a user has workflow rights.
        /// </summary>
        public bool WorkflowRights
        {
            get { return GetValueFromLookup("workflowrights"); }
        }

        /// <summary>
        /// Gets if a has workflow restricted rights.
        /// </summary>
        public bool WorkflowRestrictedRights
        {
            get { return GetValueFromLookup("workflowrestrictedrights");  }
        }

        /// <summary>
        /// Gets if the document view comes from workflow.
        /// </summary>
        public bool FromWorkflow
        {
            get { return GetValueFromLookup("fromworkflow");  }
        }

        /// <summary>
        /// Gets if the document is in workflow.
        /// </summary>
        public bool IsInWorkflow
        {
            get { return GetValueFromLookup("isinworkflow");  }
        }

        /// <summary>
        /// Gets if the current user has WorkView rights.
        /// </summary>
        public bool WorkViewRights
        {
            get { return GetValueFromLookup("workviewrights");  }
        }

        /// <summary>
        /// Gets if a user can view discussion threads.
        /// </summary>
        public bool DiscussionThreadRights
        {
            get { return GetValueFromLookup("discussionthreadrights");  }
        }

        /// <summary>
        /// Gets if a user can add a document to a workspace.
        /// </summary>
        public bool AddToWorkspaceRights
        {
            get { return GetValueFromLookup("adddoctoworkspacerights");  }
        }

        /// <summary>
        /// Gets if a user can add a doc to a reading group.
        /// </summary>
        public bool AddToReadingGroupRights
        {
            get { return GetValueFromLookup("adddoctoreadinggrouprights");  }
        }

        /// <summary>
        /// Gets if a user can view keyword information.
        /// </summary>
        public bool ViewKeywordRights
        {
            get { return GetValueFromLookup("viewkeywordsrights"); }
        }

        /// <summary>
        /// Gets if a user can view the properties of a document.
        /// </summary>
        public bool PropertiesRights
        {
            get { return GetValueFromLookup("propertiesrights");  }
        }

        /// <summary>
        /// Gets if a user has revision rendition rights.
        /// </summary>
        public bool HasRevisionRenditionRights
        {
            // This is the only key with upper-case letters. Rights built from a StringDictionary
            // always have lower-case keys, so the lower-case form of the key is read as well.
            get { return GetValueFromLookup("hasRevisionRenditionRights") || GetValueFromLookup("hasrevisionrenditionrights");  }
        }

        /// <summary>
        /// Gets if a user has deleted rights for a document.
        /// </summary>
        public bool HasDeleteDocumentRights
        {
            get { return GetValueFromLookup("deleterights");  }
        }

        /// <summary>
        /// Gets if the user has reading group rights.
        /// </summary>
        public bool HasAddToReadingGroupRights
        {
            // This reads the same entry as AddToReadingGroupRights, so the two properties always
            // agree.
            get { return GetValueFromLookup("adddoctoreadinggrouprights");  }
        }

        /// <summary>
        /// Gets if the user has the ability to remove from an envelope view.
        /// </summary>
        public bool RemoveFromEnvelope
        {
            get { return GetValueFromLookup("removefromenvelope");  }
        }

        /// <summary>
        /// Gets if the user has document packets rights.
        /// </summary>
        public bool HasDocumentPacketsRights
        {
            get { return GetValueFromLookup("documentpacketsrights");  }
        }
    }
}
