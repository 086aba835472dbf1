/*
 * Models automatic deletion rules. AutoDeletionRule wraps an autodelrule record holding a number,
 * name, disabled flag, one threshold and a rule type. AutoDeletionRuleConfiguration is a read-only
 * view that pairs such a rule with an AutoDeletionRuleXDG giving the disk group, physical platter
 * and logical platter range it applies to. The view reads that scope from the XDG object, reads
 * everything else from the rule, and interprets the single threshold by rule type.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    /// <summary>
    /// Holds the two objects as given; neither constructor argument is checked, so a null one fails
    /// with NullReferenceException only when a property that reads it is used. RuleNumber comes
    /// from the rule alone, not from the XDG.
    /// </summary>
    public class AutoDeletionRuleConfiguration
    {
        private AutoDeletionRule _rule;
        private AutoDeletionRuleXDG _ruleXDG;

        public long DiskGroup
        {
            get
            {
                return _ruleXDG.DiskGroup;
            }
        }

        public long PhysicalPlatter
        {
            get
            {
                return _ruleXDG.PhysicalPlatter;
            }
        }

        public long LogicalPlatterStart
        {
            get
            {
                return _ruleXDG.LogicalPlatterStart;
            }
        }

        public long LogicalPlatterEnd
        {
            get
            {
                return _ruleXDG.LogicalPlatterEnd;
            }
        }

        public long RuleNumber
        {
            get
            {
                return _rule.RuleNumber;
            }
        }

        public AutoDeletionRuleType RuleType
        {
            get
            {
                return _rule.RuleType;
            }
        }

        /// <summary>
        /// ClosedVolumeThreshold and ClosedDayThreshold read the same Threshold column, and the
        /// rule type decides which meaning applies; asking for the other one throws. Example: a
        /// ClosedDuration rule with Threshold 30 returns 30 from ClosedDayThreshold and throws from
        /// this property.
        /// </summary>
        public long ClosedVolumeThreshold
        {
            get
            {
                if (RuleType != AutoDeletionRuleType.ClosedVolumes) {
                    throw new Exception("Wrong rule type");
                }
                return _rule.Threshold;
            }
        }

        public long ClosedDayThreshold
        {
            get
            {
                if (RuleType != AutoDeletionRuleType.ClosedDuration) {
                    throw new Exception("Wrong rule type");
                }
                return _rule.Threshold;
            }
        }

        public string RuleName
        {
            get
            {
                return _rule.RuleName;
            }
        }

        public AutoDeletionRuleConfiguration(AutoDeletionRule rule, AutoDeletionRuleXDG ruleXDG)
        {
            _rule = rule;
            _ruleXDG = ruleXDG;
        }
    }

    public class AutoDeletionRule : DataObjectWrapper<autodelrule>
	{
		public AutoDeletionRule() : base(new autodelrule()) { }

        public AutoDeletionRule(autodelrule rule) : base(rule) { }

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

        public bool Disabled
        {
            get
            {
                // Only a stored 1 reads as disabled; any other value, including other non-zero
                // numbers, reads as enabled.
                return DataObject.disabled == 1;
            }

            set
            {
                DataObject.disabled = (value == true) ? 1 : 0;
            }
        }

        public long Threshold
        {
            get
            {
                return DataObject.threshold;
            }

            set
            {
                DataObject.threshold = value;
            }
        }

        public string RuleName
        {
            get
            {
                return DataObject.rulename;
            }

            set
            {
                DataObject.rulename = value;
            }
        }

        public AutoDeletionRuleType RuleType
        {
            get
            {
                // A stored number with no AutoDeletionRuleType member maps to Invalid, so both
                // threshold getters of the configuration then throw.
                if (!Enum.IsDefined(typeof(AutoDeletionRuleType), DataObject.ruletype))
                {
                    return AutoDeletionRuleType.Invalid;
                }

                return (AutoDeletionRuleType)(DataObject.ruletype);
            }

            set
            {
                DataObject.ruletype = (long)value;
            }
        }
	}   
}
