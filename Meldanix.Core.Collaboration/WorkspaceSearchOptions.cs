using System;
using System.Xml.Serialization;

using Meldanix.Public.Generic;



namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// A set of options used to build and differentiate workspace searches.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "WorkspaceSearchOptions", Namespace = "")]
    public class WorkspaceSearchOptions
    {
        private WorkspaceSearchAttributeList searchAttributes;
        private bool active;
        private bool inactive;
        private long templateId;
        private Session session;

        /// <summary>
        /// Constructor for the search options.
        /// </summary>
        public WorkspaceSearchOptions()
        {
            this.searchAttributes = new WorkspaceSearchAttributeList();
        }

        /// <summary>
        /// Creates a new WorkspaceSearchOptions given a OnBase Element storing the search parameters.
        /// </summary>
        /// <param name="optionsElement">SchemaDictionary storing the search settings to use in the search</param>
        public WorkspaceSearchOptions(Meldanix.Types.Element optionsElement)
        {
            this.Active      = Convert.ToBoolean(optionsElement.Properties["active"]);
            this.Inactive    = Convert.ToBoolean(optionsElement.Properties["inactive"]);
            this.TemplateId  = Convert.ToInt64(optionsElement.Properties["templateID"]);

            // This constructor keeps an empty attribute list, so AddAttribute and Clear never see
            // a null list after construction from an element.
            this.WorkspaceSearchAttributes = new WorkspaceSearchAttributeList();
        }

        /// <summary>
        /// Creates a new WorkspaceSearchOption given an OnBase Element storing the search parameters,
        /// and an OnBase ElementList storing the list of search attributes involved in the search
        /// </summary>
        /// <param name="optionsElement">SchemaDictionary storing the search settings to use in the search</param>
        /// <param name="searchAttrElment">SchemaList storing a list of all workspace search attributes</param>
        public WorkspaceSearchOptions(Meldanix.Types.Element optionsElement, Meldanix.Types.ElementList searchAttrElment)
        {
            this.Active     = Convert.ToBoolean(optionsElement.Properties["active"]);
            this.Inactive   = Convert.ToBoolean(optionsElement.Properties["inactive"]);
            this.TemplateId = Convert.ToInt64(optionsElement.Properties["templateID"]);

            this.WorkspaceSearchAttributes = new WorkspaceSearchAttributeList();

            // Attributes are added in the order of the source list; the order is kept because each
            // attribute carries its own connector to the ones before it.
            foreach (Meldanix.Types.Element element in searchAttrElment)
            {
                WorkspaceSearchAttribute a = new WorkspaceSearchAttribute(element);
                this.WorkspaceSearchAttributes.Add(a);
            }
        }

        /// <summary>
        /// List of search attributes for this search.
        /// </summary>
        [XmlArray("WorkspaceSearchAttributes")]
        [XmlArrayItem("WorkspaceSearchAttribute", typeof(WorkspaceSearchAttribute))]
        public WorkspaceSearchAttributeList WorkspaceSearchAttributes
        {
            get { return this.searchAttributes; }
            set { this.searchAttributes = value; }
        }

        /// <summary>
        /// Template ID setting for this search. Defaults to 0.
        /// </summary>
        [XmlAttribute]
        public long TemplateId
        {
            get { return this.templateId; }
            set { this.templateId = value; }
        }

        /// <summary>
        /// Indicates whether or not to search for "Active" workspaces. 
        /// </summary>
        [XmlAttribute]
        public bool Active
        {
            get { return this.active; }
            set { this.active = value; }
        }



        /// <summary>
        /// Indicates whether or not to search for "Inactive" workspaces.
        /// </summary>
        [XmlAttribute]
        public bool Inactive
        {
            get { return this.inactive; }
            set { this.inactive = value; }
        }

        /// <summary>
        /// Constructor for the search options.
        /// </summary>
        public WorkspaceSearchOptions(Session session)
        {
            // The list must exist before Clear runs, because Clear calls Clear on it.
            this.searchAttributes = new WorkspaceSearchAttributeList();
            // The session is needed only by the AddAttribute overloads that look attributes up by
            // ID or name, since they resolve against its data source.
            this.session = session;

            // Clear leaves Active as it was and resets only Inactive and TemplateId, so a new
            // instance starts with both flags false and template 0.
            this.Clear();
        }

        public void AddAttribute(WorkspaceSearchAttribute attribute)
        {
            this.searchAttributes.Add(attribute);
        }

        public void AddAttribute(int attributeId, string attributeValue)
        {
            // The attribute is looked up here and again in the four-argument overload, so an
            // unknown ID fails with the same message on either path.
            if (CollaborationGlobals.GetWorkspaceAttributes(this.session.DataSourceName).Find(attributeId) == null)
                throw new Exception(String.Format("Attribute with attribute id {0} does not exist.", attributeId));

            // The shorthand form defaults to an Equal comparison joined with And.
            this.AddAttribute(attributeId, attributeValue, WorkspaceSearch.Operator.Equal, WorkspaceSearch.Connector.And);
        }

        public void AddAttribute(int attributeId, string attributeValue, WorkspaceSearch.Operator op, WorkspaceSearch.Connector connector)
        {
            Data.WorkspaceAttribute attribute = CollaborationGlobals.GetWorkspaceAttributes(this.session.DataSourceName).Find(attributeId);

            if (attribute == null)
                throw new Exception(string.Format("Attribute with attribute id {0} does not exist.", attributeId));

            // The raw string value is paired with the resolved attribute definition, so the value
            // is interpreted by that attribute's type.
            WorkspaceSearchAttribute searchAttribute = new WorkspaceSearchAttribute(new WorkspaceAttributeValue(attribute, attributeValue), op, connector);

            this.searchAttributes.Add(searchAttribute);
        }

        public void AddAttribute(string attributeName, string attributeValue)
        {
            // An unknown name throws here before any attribute is added, so a failed call leaves
            // the list unchanged.
            if (CollaborationGlobals.GetWorkspaceAttributes(this.session.DataSourceName).Find(attributeName) == null)
                throw new Exception(string.Format("Attribute with attribute name {0} does not exist.", attributeName));

            // As with the ID overload, the default is an Equal comparison joined with And.
            this.AddAttribute(attributeName, attributeValue, WorkspaceSearch.Operator.Equal, WorkspaceSearch.Connector.And);
        }

        public void AddAttribute(string attributeName, string attributeValue, WorkspaceSearch.Operator op, WorkspaceSearch.Connector connector)
        {
            Data.WorkspaceAttribute attribute = CollaborationGlobals.GetWorkspaceAttributes(this.session.DataSourceName).Find(attributeName);

            if (attribute == null)
                throw new Exception(String.Format("Attribute with attribute name {0} does not exist.", attributeName));

            WorkspaceSearchAttribute searchAttribute = new WorkspaceSearchAttribute(new WorkspaceAttributeValue(attribute, attributeValue), op, connector);
            this.searchAttributes.Add(searchAttribute);

        }

        /// <summary>
        /// Removes all attributes and resets Inactive and TemplateId to their defaults; Active and
        /// the session are left unchanged.
        /// </summary>
        public void Clear()
        {
            this.searchAttributes.Clear();
            this.inactive = false;
            this.templateId = 0;
        }
    }
}
