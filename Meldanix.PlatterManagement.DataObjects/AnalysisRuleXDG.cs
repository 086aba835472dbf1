/*
 * Wraps an analysisrulexdg record that ties an analysis rule, by AnalysisRuleNum, to a disk group
 * and a range of logical platter numbers given by a start and an end. Both ends are plain stored
 * values, and nothing here checks their order.
 */
using FenteLor;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class AnalysisRuleXDG : DataObjectWrapper<analysisrulexdg>
	{
		public long AnalysisRuleNum
		{
			get
			{
				return DataObject.analysisrulenum;
			}

			set
			{
				DataObject.analysisrulenum = value;
			}
		}

		public long DiskGroupNum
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

		public long LogicalPlatterNumStart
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

		public long LogicalPlatterNumEnd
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

		public AnalysisRuleXDG(analysisrulexdg rulexdg)
			: base(rulexdg)
		{ }

		public AnalysisRuleXDG()
            : this(new analysisrulexdg())
		{ }
	}
}
