/*
 * Defines the external-access task type category and an attribute that attaches it to task
 * services. The attribute always hands the shared Instance to its base. ID comes from a static
 * GUID, so even separately constructed instances report the same ID. Name and Description are
 * fetched from localized strings on each read, and CanBeHidden is always true.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess
{
    public class ExternalAccessCatagoryAttribute : TaskTypeCategoryAttributeBase
    {        
        public ExternalAccessCatagoryAttribute() : base(ExternalAccessTaskTypeCatagory.Instance) { }
    }

    public class ExternalAccessTaskTypeCatagory : ITaskTypeCategory
    {
        private static readonly ExternalAccessTaskTypeCatagory _instance = new ExternalAccessTaskTypeCatagory();
        public ExternalAccessTaskTypeCatagory()
        {
        }

        public static ExternalAccessTaskTypeCatagory Instance
        {
            get { return _instance; }
        }

        private static readonly Guid _id = new Guid("EBEC13F2-656F-4C94-B87B-20B393D30CD2");

        public Guid ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return Strings.GetString("STR_RC_EXTERNAL_ACCESS"); }
        }

        public string Description
        {
            get { return Strings.GetString("STR_RC_EAC_TASK_CATEGORY_DESC"); }
        }

        public bool CanBeHidden
        {
            get { return true; }
        }
    }
}
