using System;
using System.Collections.Generic;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Unity;
using Meldanix.Workflow.Unity;
using System.Linq;

namespace Meldanix.WorkView.Unity.ScriptDescriptor
{
    /// <summary>
    /// Script descriptor for working with <see cref="UnityScriptType.BeforeSaveObject"/> Unity Scripts.
    /// </summary>
    public interface IWorkViewBeforeSaveObjectScriptDescriptor
    {
        /// <summary>
        /// The object being saved.
        /// </summary>
        IObject SaveObject { get; set; }

        /// <summary>
        /// The application the object belongs to.
        /// </summary>
        IApplication Application { get; set; }

        /// <summary>
        /// The current attribute values for the object being saved
        /// </summary>
        IAttributeValueList StoredAttributeValues { get; set; }

        ///<summary>
        /// The new attribute values to be applied on save
        ///</summary>
        IAttributeValueList ModifiedAttributeValues { get; set; }

        /// <summary>
        /// Dictionary containing the ID's/Attribute Names of attributes to be cleared on save
        /// </summary>
        Dictionary<long, string> ClearedAttributeValues { get; set; }

        /// <summary>
        /// Return true or false indicating if the client should cancel the save operation. If the cancel action is executed, script execution will stop.
        /// </summary>
        bool CancelAction { get; set; }

        /// <summary>
        /// Return a message to the user, only coded to be used with script canceling.
        /// </summary>
        string ReturnMessage { get; set; }

        /// <summary>
        /// Session property where developers can put name value key-pairs of arguments to use in one or more After Save Unity Script(s). 
        /// Because Work View will only execute a single Before Save Unity
        /// Script, there is currently no mechanism for multiple scripts to share 
        /// information.
        /// </summary>
        UnityScriptPropertyBag SessionPropertyBag { get; set; }

        /// <summary>
        /// Name of this Event Executor which is used for the string that yo pass to the SessionProperty bag
        /// </summary>
        string EventExecutorName { get; }

        /// <summary>
        /// Get an identity string sanitized with the Event Executor name created from the properties passed to the script 
        /// which can be passed into the SessionPropertyBag for use in other scripts.
        /// </summary>
        string GetIdentityString();
    }
}
