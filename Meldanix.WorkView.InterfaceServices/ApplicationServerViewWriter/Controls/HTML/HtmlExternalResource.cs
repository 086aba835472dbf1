using Meldanix.Core;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// A representation of an external file for an HTML document
    /// </summary>
    internal class HtmlExternalResource
    {
        private static object _cachedResourcesLock = new object();

        /// <summary>
        /// Maps the [enum string] to the external resource object
        /// </summary>
        private static Dictionary<string, HtmlExternalResource> _cachedResources = new Dictionary<string, HtmlExternalResource>();

        #region Instance Fields
        private HTMLExternalResourceType _resourceType;

        private string _minifiedPath;

        private string _path;
        #endregion
        #region Constructors
        protected HtmlExternalResource(HTMLExternalResourceType type, string path, string minifedpath)
        {
            _resourceType = type;
            _path = path;
            _minifiedPath = minifedpath;
        } //constructor
        #endregion
        #region Properties
        internal HTMLExternalResourceType ResourceType
        {
            get
            {
                return _resourceType;
            }
        } //prop ResourceType


        internal string DebuggingPath
        {
            get { return _path; }
        } // prop DebuggingPath


        internal string MinifiedPath
        {
            get { return _minifiedPath; }
        } // prop MinifiedPath
        #endregion
        #region Static Methods
        internal static HtmlExternalResource GetResource(HtmlExternalResources resource)
        {
            HtmlExternalResource internalResource = null;
            // The cache key carries the current culture, since some resource paths depend on it.
            string cacheKey = resource.ToString() + "|" + CultureInfo.CurrentCulture.Name;
            bool found;
            // This first lookup takes the lock too, so it cannot overlap a writer inside the lock.
            lock (_cachedResourcesLock)
            {
                found = _cachedResources.TryGetValue(cacheKey, out internalResource);
            }
            if (!found)
            {
                // Get the enum string, and get the accompanying attributes
                Type thistype = typeof(HtmlExternalResources);
                System.Reflection.MemberInfo info = thistype.GetMember(resource.ToString())[0];
                object[] attributes = info.GetCustomAttributes(typeof(HtmlResourceInfo), false);

                // Assumes every enum member carries an HtmlResourceInfo attribute; with none,
                // indexing the empty array throws before the null check below runs.
                HtmlResourceInfo attribute = attributes[0] as HtmlResourceInfo;

                if (attribute != null)
                {
                    // The path is a format string whose {0} is filled once with the full content
                    // path and once with the minified path, giving two entries that differ only in
                    // that part.
                    string path = attribute.AssemblyName + ".{0}&assembly=" + attribute.ResourceAssembly.FullName;
                    // Content paths that contain "translatedstrings" also carry the current
                    // culture name, which is part of the cache key as well.
                    if (attribute.ContentPath.Contains("translatedstrings"))
                    {
                        path = attribute.AssemblyName + ".{0}&cultureCode=" + CultureInfo.CurrentCulture.Name + "&assembly=" + attribute.ResourceAssembly.FullName;
                    }
                    lock (_cachedResourcesLock)
                    {
                        if (!_cachedResources.TryGetValue(cacheKey, out internalResource))
                        {
                            // The second lookup under the lock keeps two threads that both missed
                            // the first check from adding the same key twice, which would make
                            // Dictionary.Add throw.
                            internalResource = new HtmlExternalResource(
                                attribute.ResourceType, String.Format(path, attribute.ContentPath),
                                String.Format(path, attribute.MinifiedContentPath));

                            _cachedResources.Add(cacheKey, internalResource);
                        }
                    }
                }
                else
                    throw new Exception("Unknown WorkView external HTML resource.");
            }

            return internalResource;
        } // GetResource


        /// <summary>
        /// Pulls client script text into a script element
        /// </summary>
        /// <returns>An HtmlGenericControl containing a script element with the associated client script</returns>
        internal static HtmlGenericControl GetClientSideAPIScriptContent(Session session, IClientScript cs)
        {
            HtmlGenericControl resultTag = new HtmlGenericControl("script");
            resultTag.Attributes.Add("type", "text/javascript");
            System.Text.StringBuilder content = new System.Text.StringBuilder();
            
            content.Append("function __hy_");

            long itemCodeBase = 0;
            // A scope outside these three leaves only "__hy_" before the event part and reports id
            // 0, unlike RenderClientSideAPIScript, which throws.
            switch (cs.ScopeType)
            {
                case ScriptScope.Screen:
                    content.Append("screen").Append(cs.ScreenID);
                    itemCodeBase = cs.ScreenID;
                    break;

                case ScriptScope.View:
                    content.Append("view").Append(cs.ViewID);
                    itemCodeBase = cs.ViewID;
                    break;

                case ScriptScope.Field:
                    content.Append("ctl").Append(cs.FieldID);
                    itemCodeBase = cs.FieldID;
                    break;
            }

            content.Append("_").Append(cs.EventName.ToLower());
            content.Append("()");

            content.Append("{");
            content.Append("try");
            content.Append("{");
            content.Append(cs.ScriptText).Append(Environment.NewLine);
            content.Append("}");
            content.Append("catch(e)");
            content.Append("{");
            // The scope is written as its integer value, so the client side reads the enum by
            // number.
            content.AppendFormat(@"Diagnostics.WriteErrorMessage(""{0}"", ""{1}"", ""{2}"", e);", (int)cs.ScopeType, itemCodeBase, cs.EventName);
            content.Append("}");
            content.Append("};");
            resultTag.InnerHtml = content.ToString();
            return resultTag;
        } // GetClientSideAPIScriptContent

        #endregion
    } //class HtmlExternalResource
} //namespace
