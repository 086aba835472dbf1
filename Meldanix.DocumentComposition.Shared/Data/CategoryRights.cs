using System;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// A Utility class for applying permissions to usergroup's dccategory
    /// </summary>
    public class CategoryRights
    {
        private Category _category;
        private CategoryUserGroup _group;
        private IUserGroupInfo _usergroup;

        /// <summary>
        /// Creates a new instance of CategoryRights
        /// </summary>
        /// <param name="category"></param>
        /// <param name="group"></param>
        /// <param name="usergroup"></param>
        public CategoryRights(Category category, CategoryUserGroup group, IUserGroupInfo usergroup)
        {
            _category = category;
            _group = group;
            _usergroup = usergroup;
        }

        /// <summary>
        /// Apply the specified rights to a categoryUsergroup
        /// </summary>
        /// <param name="group"></param>
        /// <param name="canModify"></param>
        /// <param name="canCreateTemplate"></param>
        public static void Apply(CategoryUserGroup group, bool canModify, bool canCreateTemplate)
        {
            // Privileges is cleared first, so any bits set earlier are dropped and only the two
            // rights passed in remain.
            group.Privileges = 0;

            // Each right adds its flag bit only when it is granted. If both are false, Privileges
            // stays at zero.
            group.Privileges |= Convert.ToUInt32(canModify ? OnBaseUtility.ConvertToUInt32(CategoryRightsFlags.Modify) : 0);
            group.Privileges |= Convert.ToUInt32(canCreateTemplate ? OnBaseUtility.ConvertToUInt32(CategoryRightsFlags.CreateTemplate) : 0);
        }

        /// <summary>
        /// Gets whether the group may modify the category.
        /// </summary>
        public bool CanModify
        {
            get
            {
                // The literal masks here must stay in step with the CategoryRightsFlags values
                // used by Apply, or a right written there will be read back wrongly.
                return ((_group.Privileges & 2) > 0);
            }
        }

        /// <summary>
        /// Gets whether the group may create templates in the category.
        /// </summary>
        public bool CanCreateTemplate
        {
            get
            {
                // Bit 1 is read as create-template, which is the bit DefaultPrivileges sets.
                return ((_group.Privileges & 1) > 0);
            }
        }

        /// <summary>
        /// The category
        /// </summary>
        public Category Category {
            get {
                return _category;
            }
        }

        /// <summary>
        ///Usergroup containing the rights
        /// </summary>
        public IUserGroupInfo UserGroup {
            get {
                return _usergroup;
            }
        }
        /// <summary>
        /// Privileges
        /// </summary>
        public static long DefaultPrivileges
        {
            get
            {
                // A value of 1 grants only the bit that CanCreateTemplate reads and leaves the
                // CanModify bit clear.
                return 1;
            }
        }

        /// <summary>
        /// Gets a Category element containing the category document compositionrights.
        /// </summary>
        /// <returns>Element</returns>

        public Element ToElement()
        {
            // The keys are id and name. ToElementCategory writes the same data under categoryID
            // and categoryName, so readers must use the key set that matches the method called.
            PropertyBag bag = new PropertyBag()
            {
                ["id"] = Category.ID,
                ["name"] = Category.Name,
                ["canModify"] = CanModify,
                ["canCreateTemplate"] = CanCreateTemplate
            };

            return new Element("Category", bag);
        }

        /// <summary>
        /// Gets a Category element containing the category document compositionrights.
        /// </summary>
        /// <returns>Element</returns>
        public Element ToElementCategory()
        {
            // This uses the same element name as ToElement but different keys, so the element name
            // alone does not tell which key set is present.
            PropertyBag bag = new PropertyBag()
            {
                ["categoryID"] = Category.ID,
                ["categoryName"] = Category.Name,
                ["canModify"] = CanModify,
                ["canCreateTemplate"] = CanCreateTemplate
            };

            return new Element("Category", bag);
        }
    }
}
