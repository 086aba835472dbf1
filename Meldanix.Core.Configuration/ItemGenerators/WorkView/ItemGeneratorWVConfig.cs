/*
 * Wraps one wfgenxwvobjattribconfig record and exposes its attribute id, constant, numeric and
 * date ranges and prefix as read-only properties. It also turns the record's flag bits into a
 * value type and two booleans. Every property reads the wrapped record at the moment it is called,
 * so nothing is cached. AdjustPrefix is the only member that changes the record, padding its
 * prefix in place; the list class adds nothing to a plain generic list of these wrappers.
 */
using System;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Flags;
using FenteLor;
using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Configuration.ItemGenerators.WorkView
{
    /// <summary>
    /// Per-attribute settings that decide how a generated object's attribute value is produced.
    /// </summary>
    internal class WorkviewAttributeConfig : IItemGenenratorConfig
    {
        #region Private Variables

        /// <summary>
        /// Backing record for every property below; each getter reads its current field values, so
        /// a prefix padded by AdjustPrefix is what Prefix returns afterwards.
        /// </summary>
        private wfgenxwvobjattribconfig _dataObject;
        
        #endregion

        #region Public Constructors

        public WorkviewAttributeConfig(wfgenxwvobjattribconfig dataObject)
        {
            _dataObject = dataObject;
        }

        #endregion

        #region Public Properties

        public long AttributeID
        {
            get
            {
                return _dataObject.attributeid;
            }
        }

        public string ConstantValue
        {
            get 
            {
                return _dataObject.genkeyconstant;
            }
        }

        public long RangeStart
        {
            get 
            {
                return _dataObject.genkeystartrange;
            }
        }

        public long RangeEnd
        {
            get
            {
                return _dataObject.genkeyendrange;
            }
        }

        public DateTime DateRangeStart
        {
            get 
            {
                return _dataObject.genkeystartdaterange;
            }
        }

        public DateTime DateRangeEnd
        {
            get 
            {
                return _dataObject.genkeyenddaterange;
            }
        }

        public string Prefix
        {
            get 
            {
                return _dataObject.genkeyprefix;
            }
        }

        /// <summary>
        /// Flags are tested in this order and the first match wins. The UseDataSet flag maps to
        /// SelectByRandomValueFromDataSet, and no flag at all maps to RandomDate.
        /// </summary>
        public GeneratorValueTypes ValueType 
        {
            get 
            {
                // When several flags are set, the earlier test decides, so a record with both
                // UseConstant and UseDateRange set reports Constant.
                if (_dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseConstant))
                    return GeneratorValueTypes.Constant;
                else if (_dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseNumericalConsecutive))
                    return GeneratorValueTypes.Consecutive;
                else if (_dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseNumericalRandom))
                    return GeneratorValueTypes.NumericalRandom;
                else if (_dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseDateRange))
                    return GeneratorValueTypes.DateRange;
                else if (_dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseDataSet))
                    return GeneratorValueTypes.SelectByRandomValueFromDataSet;
                else
                    return GeneratorValueTypes.RandomDate;
            }
        }

        public bool PrefixSet
        {
            get 
            {
                // Checked separately from ValueType, so a prefix can be combined with any of the
                // value types.
                return _dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UsePrefix);
            }
        }

        public bool UseTime
        {
            get 
            {
                // Like PrefixSet, this flag is read independently of the value type chosen above.
                return _dataObject.flags.IsFlagSet(WFGenXWVObjAttribConfig.UseTime);
            }
        }
        #endregion

        /// <summary>
        /// Pads the stored prefix with trailing spaces up to the configured length, e.g. "AB" with
        /// length 4 becomes "AB  ". A longer prefix is left as it is.
        /// </summary>
        internal void AdjustPrefix()
        {
            // Does nothing unless the UsePrefix flag is set. Calling it again has no further
            // effect, because after padding the prefix length equals the configured length and the
            // check below fails.
            if (PrefixSet)
            {
                if (this._dataObject.genkeyprefixlen > this._dataObject.genkeyprefix.Length)
                {
                    // The configured length is cast to int because PadRight takes an int total
                    // width.
                    this._dataObject.genkeyprefix = this._dataObject.genkeyprefix.PadRight((int)this._dataObject.genkeyprefixlen);
                }
            }
        }
    }

    /// <summary>
    /// Adds no members or behavior of its own, so it works exactly like a List of
    /// WorkviewAttributeConfig.
    /// </summary>
    internal class WorkviewAttributeConfigList : System.Collections.Generic.List<WorkviewAttributeConfig>
    {
        #region Public Constructors

        public WorkviewAttributeConfigList() : base()
        {
        }

        #endregion
    }
}
