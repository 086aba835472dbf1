/*
 * Pairs a template with one user group's privilege record and exposes the rights kept as bits in
 * its 64-bit Privileges value. Apply rewrites that value from four booleans, and the boolean
 * properties read it back by masking single bits. ToElement and ToTemplateCategory flatten the
 * template, its archive settings and the rights into a property bag under an element named
 * "Template". FromElement builds a new user-group record, copies archive and image or PDF options
 * onto the given template, finds the matching user group and then applies the rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.DocumentComposition;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Flags for 64-bit # representing the rights of a Template
    /// </summary>
    [Flags]
    public enum TemplateRightsFlags : long
    {
        /// <summary>
        /// All Rights
        /// </summary>
        All = 9223372036854775807,

        /// <summary>
        /// can modify
        /// </summary>
        Modify = 0x01,

        /// <summary>
        /// can load the document composition
        /// </summary>
        CreateFormLetter = 0x02,

        /// <summary>
        /// can edit the preview
        /// </summary>
        EditPreview = 0x04,

        /// <summary>
        /// can disable article printing
        /// </summary>
        DisablePrinting = 0x08
    }

    /// <summary>
    /// Used to contain the Rights that a 
    /// UserGroup has to a Template
    /// </summary>
    public class TemplateRights
    {
        #region Fields

        /// <summary>
        /// All three are set only by the three-argument constructor; every property that reads
        /// Template or TemplateUserGroup needs them to be non-null.
        /// </summary>
        private readonly Template _template;
        private readonly TemplateUserGroup _templateUserGroup;
        private readonly IUserGroupInfo _userGroupInfo;

        /// <summary>
        /// Leaves all three fields null, so the rights, ID and Name properties cannot be read on an
        /// instance made this way.
        /// </summary>
        public TemplateRights() { }

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateRights(Template template, TemplateUserGroup templateUserGroup,
            IUserGroupInfo userGroupInfo)
        {
            _template = template;
            _templateUserGroup = templateUserGroup;
            _userGroupInfo = userGroupInfo;
        }

        #endregion // Fields

        #region Public Properties

        public Template Template
        {
            get { return _template; }
        }

        public TemplateUserGroup TemplateUserGroup
        {
            get { return _templateUserGroup; }
        }

        public IUserGroupInfo UserGroup
        {
            get { return _userGroupInfo; }
        }

        /// <summary>
        /// Each check masks one bit and tests for a nonzero result; for example, Privileges 5 (0x01
        /// | 0x04) gives CanModify and CanEditPreview true and CanCreateFormLetter false.
        /// </summary>
        public bool CanModify => ((TemplateUserGroup.Privileges & (long) TemplateRightsFlags.Modify) > 0);

        public bool CanCreateFormLetter => ((TemplateUserGroup.Privileges &
                                             (long) TemplateRightsFlags.CreateFormLetter) >
                                            0);

        public bool CanEditPreview => ((TemplateUserGroup.Privileges & (long) TemplateRightsFlags.EditPreview) > 0);

        public bool DisablePrinting => ((TemplateUserGroup.Privileges & (long) TemplateRightsFlags.DisablePrinting) >
                                        0);

        /// <summary>
        /// Returns the raw stored number, including any bits beyond the four named rights.
        /// </summary>
        public long Privileges => TemplateUserGroup.Privileges;

        /// <summary>
        /// Casting keeps every bit, so a value with unnamed bits still converts without an error.
        /// </summary>
        public TemplateRightsFlags Rights => (TemplateRightsFlags) TemplateUserGroup.Privileges;

        /// <summary>
        /// 0x02 | 0x01 = 3, which grants modify and create-form-letter but not edit-preview or
        /// disable-printing.
        /// </summary>
        public static long DefaultPrivileges => (long) TemplateRightsFlags.CreateFormLetter |
                                                (long) TemplateRightsFlags.Modify;

        #endregion // Public Properties

        #region SO Shared Members

        /// <summary>
        /// Both come from the wrapped template, so the ID here is the template's ID, not the user
        /// group's.
        /// </summary>
        public long ID { get { return Template.ID; } }

        public string Name { get { return Template.Name; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Convenience method to set our flags on the Template's UserGroup Privileges
        /// </summary>
        /// <param name="templateUserGroup"></param>
        /// <param name="canModify"></param>
        /// <param name="canCreateFormLetter"></param>
        /// <param name="canEditPreview"></param>
        /// <param name="disablePrinting"></param>
        public static void Apply(TemplateUserGroup templateUserGroup, bool canModify, bool canCreateFormLetter, 
            bool canEditPreview, bool disablePrinting)
        {
            // Clearing first means the result holds only the four requested bits; any other bits
            // previously stored in Privileges are dropped.
            templateUserGroup.Privileges = 0;
            templateUserGroup.Privileges |= (canModify ? Common.OnBaseUtility.ConvertToUInt32(TemplateRightsFlags.Modify) : 0);
            templateUserGroup.Privileges |= (canCreateFormLetter ? Common.OnBaseUtility.ConvertToUInt32(TemplateRightsFlags.CreateFormLetter) : 0);
            templateUserGroup.Privileges |= (canEditPreview ? Common.OnBaseUtility.ConvertToUInt32(TemplateRightsFlags.EditPreview) : 0);
            templateUserGroup.Privileges |= (disablePrinting ? Common.OnBaseUtility.ConvertToUInt32(TemplateRightsFlags.DisablePrinting) : 0);
        }

        /// <summary>
        /// Converts the Template and its rights to an Element
        /// </summary>
        /// <returns></returns>
        public Element ToElement()
        {
            // create the bag
            PropertyBag bag = new PropertyBag
            {
                ["id"] = Template.ID,
                ["name"] = Template.Name,
                ["canModify"] = CanModify,
                ["canCreateFormLetter"] = CanCreateFormLetter,
                ["canEditPreview"] = CanEditPreview,
                ["disablePrinting"] = DisablePrinting,
                ["archiveAsDocx"] = Template.ArchiveAsDocx,
                ["archiveAsPDF"] = Template.ArchiveAsPDF,
                ["archiveAsTiff"] = Template.ArchiveAsTIFF,
                ["imageOptions"] = Common.OnBaseUtility.ConvertToInt32(Template.ImageOptions),
                ["pdfOptions"] = Common.OnBaseUtility.ConvertToInt32(Template.PdfOptions)
            };

            // ToTemplateCategory uses the same element name, so readers tell the two shapes apart
            // only by their keys.
            return new Element("Template", bag);
        }

        public Element ToTemplateCategory(bool includeTemplateRights)
        {
            var bag = new PropertyBag
            {
                ["id"] = ID,
                ["name"] = Name,
                ["categoryID"] = Template.CategoryID,
                ["categoryName"] = Template.CategoryName
            };

            // Without the rights, only the ID, the name and the category fields are written.
            if (includeTemplateRights)
            {
                bag["canModify"] = CanModify;
                bag["canCreateFormLetter"] = CanCreateFormLetter;
                bag["canEditPreview"] = CanEditPreview;
                bag["disablePrinting"] = DisablePrinting;
                bag["archiveAsDocx"] = Template.ArchiveAsDocx;
                bag["archiveAsPDF"] = Template.ArchiveAsPDF;
                bag["archiveAsTiff"] = Template.ArchiveAsTIFF;
                bag["imageOptions"] = Common.OnBaseUtility.ConvertToInt32(Template.ImageOptions);
                bag["pdfOptions"] = Common.OnBaseUtility.ConvertToInt32(Template.PdfOptions);
            }

            return new Element("Template", bag);
        }

        /// <summary>
        /// Reads the user group ID from the element's "id" key and links the new record to the
        /// given template's ID.
        /// </summary>
        public static TemplateRights FromElement(Element templateRightsElement, Template template, IEnumerable<IUserGroupInfo> userGroups)
        {
            var templateUserGroup = new TemplateUserGroup
            {
                UserGroupID = Convert.ToInt64(templateRightsElement["id"]),
                TemplateID = template.ID
            };

            // These assignments change the template object passed in, so the caller's template
            // takes the element's archive and option settings.
            template.ArchiveAsDocx = Convert.ToBoolean(templateRightsElement["archiveAsDocx"]);
            template.ArchiveAsPDF = Convert.ToBoolean(templateRightsElement["archiveAsPdf"]);
            template.ArchiveAsTIFF = Convert.ToBoolean(templateRightsElement["archiveAsTiff"]);

            template.ImageOptions = (ImageFormatOptions)Common.OnBaseUtility.ConvertToInt32(templateRightsElement["imageOptions"]);
            template.PdfOptions = (PdfOptions)Common.OnBaseUtility.ConvertToInt32(templateRightsElement["pdfOptions"]);

            // There should only ever be 1 match!
            var userGroup = userGroups.First(ug => ug.ID == templateUserGroup.UserGroupID);

            // The new rights share the given template object instead of taking a copy of it.
            var trights = new TemplateRights(template, templateUserGroup, userGroup);

            // Apply clears the new record's privileges first, so only the four rights read here
            // end up stored.
            Apply(trights.TemplateUserGroup, Convert.ToBoolean(templateRightsElement["CanModify"]),
                Convert.ToBoolean(templateRightsElement["CanCreateFormLetter"]),
                Convert.ToBoolean(templateRightsElement["CanEditPreview"]),
                Convert.ToBoolean(templateRightsElement["DisablePrinting"]));

            return trights;
        }

        #endregion
    }
}
