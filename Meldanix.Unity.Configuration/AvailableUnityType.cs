/*
 * Wraps a Type for display with a name, a group name and a description, all fixed at construction.
 * The group and description come from localized strings whose keys derive from the type's short
 * name, except that IWorkflowScript uses fixed keys. A lookup counts as missing when it returns
 * null or the key itself. The group then falls back to a default string, and the description falls
 * back to empty.
 */
using System;
using System.Text;
using Meldanix.Localization;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration
{
    public sealed class AvailableUnityType
    {
        private string _name;
        private string _description = string.Empty;
        private Type _type;       
        private string _groupName = Resources.STR_GROUP_NAME_EVENT;

        /// <summary>
        /// Uses Type.Name, which has no namespace, as the display name.
        /// </summary>
        public AvailableUnityType(Type type) : this(type.Name, type) { }

        public AvailableUnityType(string name, Type type)
        {
            this._name = name;
            this._type = type;
            this._groupName = AvailableUnityType.getGroupName(type);
            this._description = AvailableUnityType.getDescription(type);
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public Type Type
        {
            get
            {
                return _type;
            }
        }

        public string GroupName
        {
            get
            {
                return _groupName;
            }
        }

        public override string ToString()
        {
            return this._name;
        }

        private static string getGroupName(Type type)
        {
            // An empty or missing translation falls through to the default group string, and a
            // null default becomes an empty string, so GroupName is never null.
            string groupName = AvailableUnityType.getTranslatedGroupName(type);
            if (string.IsNullOrEmpty(groupName))
            {
                string tmp = Strings.GetString("STR_UNITYINTERFACE_GROUP_DEFAULT");
                if (tmp == null) tmp = string.Empty;
                groupName = tmp;
            }

            return groupName;
        }

        private static string getTranslatedGroupName(Type type)
        {
            string resName;

            // Matching on the full-name string rather than Type equality accepts any Type object
            // with that name, whichever load produced it.
            if (type.FullName.Equals(typeof(IWorkflowScript).FullName))
            {
                resName = "STR_UNITYINTERFACE_GROUP_Meldanix_Unity_IWorkflowScript";
            }
            else
            {
                // Example: a type named IOrderEvent gives the key STR_UIGRP_IOrderEvent; dots in
                // the name become underscores before the length cut.
                resName = AvailableUnityType.toLrmSafeResourceName("STR_UIGRP_" + type.Name.Replace(".", "_"));
            }
            string retVal = Strings.GetString(resName);

            if (retVal == null || string.Equals(retVal, resName, StringComparison.Ordinal))
            {
                return null;
            }

            return retVal;
        }

        private static string getDescription(Type type)
        {
            string resName;

            if (type.FullName.Equals(typeof(IWorkflowScript).FullName))
            {
                resName = "STR_UNITYINTERFACE_DESCRIPTION_Meldanix_Unity_IWorkflowScript";
            }
            else
            {
                resName = AvailableUnityType.toLrmSafeResourceName("STR_UIDES_" + type.Name.Replace(".", "_"));
            }
            string retVal = Strings.GetString(resName);

            if (retVal == null || string.Equals(retVal, resName, StringComparison.Ordinal))
            {
                retVal = string.Empty;
            }

            return retVal;
        }
        
        private static string toLrmSafeResourceName(string resourceName)
        {
            // Keys longer than 60 characters keep only their first 60, so the 10-character prefix
            // plus a 60-character type name loses its last 10 characters.
            if (resourceName.Length > 60)
            {
                return resourceName.Substring(0, 60);
            }

            return resourceName;
        }

    }
}
