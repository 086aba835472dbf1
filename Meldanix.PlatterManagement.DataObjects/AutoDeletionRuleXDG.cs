/*
 * Wraps an autodelrulexdg record that attaches an automatic deletion rule, by RuleNumber, to a
 * scope: a disk group, a physical platter and a logical platter range from LogicalPlatterStart to
 * LogicalPlatterEnd. Each property reads or writes its column directly, with no checks.
 * AutoDeletionRuleConfiguration reads these scope values from this object and pairs them with an
 * AutoDeletionRule.
 */
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class AutoDeletionRuleXDG : DataObjectWrapper<autodelrulexdg>
    {
		/// <summary>
		/// The parameterless constructor starts from a fresh record, so the setters have something
		/// to write into.
		/// </summary>
		public AutoDeletionRuleXDG() : base(new autodelrulexdg()) { }

		public AutoDeletionRuleXDG(autodelrulexdg rulexdg) : base(rulexdg) { }

        public long RuleNumber
        {
            get
            {
                return DataObject.autodelrulenum;
            }

            set
            {
                DataObject.autodelrulenum = value;
            }
        }

        public long DiskGroup
        {
            get
            {
                return DataObject.diskgroupnum;
            }

            set
            {
                DataObject.diskgroupnum = value;
            }
        }

        public long PhysicalPlatter
        {
            get
            {
                return DataObject.physicalplatternum;
            }

            set
            {
                DataObject.physicalplatternum = value;
            }
        }

        public long LogicalPlatterStart
        {
            get
            {
                return DataObject.logicalplatternumstart;
            }

            set
            {
                DataObject.logicalplatternumstart = value;
            }
        }

        public long LogicalPlatterEnd
        {
            get
            {
                return DataObject.logicalplatternumend;
            }

            set
            {
                DataObject.logicalplatternumend = value;
            }
        }
    }
}
