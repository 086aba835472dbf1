/*
 * Collects TemplateRights entries and converts them as a group. Element lists under the name
 * "Template" are built in both directions, and the bare user-group records can be taken out for
 * storage.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Represents a list of Template Rights that the User has to a Template
    /// </summary>
    public class TemplateRightsList : List<TemplateRights>
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateRightsList()
        { }

        #endregion // Constructors

        #region Public methods

        /// <summary>
        /// Converts the list of Template Rights to an Element list
        /// </summary>
        /// <returns></returns>
        public ElementList ToElementList()
        {
            // add to element list
            ElementList eltListTemplateRights = new ElementList("Template");
            // Each entry adds one element in list order, so an empty list yields an empty element
            // list.
            foreach (TemplateRights templateRights in this)
            {
                eltListTemplateRights.Add(templateRights.ToElement());
            }

            return eltListTemplateRights;
        }

        /// <summary>
        /// The same includeTemplateRights choice goes to every entry, so all the elements have the
        /// same keys.
        /// </summary>
        public ElementList ToTemplateCategoryList(bool includeTemplateRights)
        {
            ElementList eltListTemplateRights = new ElementList("Template");
            foreach (TemplateRights templateRights in this)
            {
                eltListTemplateRights.Add(templateRights.ToTemplateCategory(includeTemplateRights));
            }

            return eltListTemplateRights;
        }

        public static TemplateRightsList FromElementList(ElementList templateRightsElementList, Template template,
            IEnumerable<IUserGroupInfo> userGroups)
        {
            var retval = new TemplateRightsList();

            // Every element is given the same template, and each call overwrites its archive and
            // option settings, so the values from the last element are the ones that remain.
            foreach (Element eltTemplateRights in templateRightsElementList)
            {
                retval.Add(TemplateRights.FromElement(eltTemplateRights, template, userGroups));
            }

            return retval;
        }

        /// <summary>
        /// The returned list holds the same TemplateUserGroup objects, so later changes to their
        /// privileges show through both lists.
        /// </summary>
        public TemplateUserGroupList GetTemplateUserGroups()
        {
            var templateUserGroupList = new TemplateUserGroupList();

            foreach (TemplateRights templateRights in this)
            {
                templateUserGroupList.Add(templateRights.TemplateUserGroup);
            }

            return templateUserGroupList;
        }

        #endregion
    }
}
