/*
 * Turns stored pswdrule records into rule objects. A static map from rule type code to factory is
 * built once. Create looks up the record's type, builds the matching subclass and hands it the
 * record through Init. Each subclass constructor stamps its own type code, and Type and Count
 * expose the record fields the rules read.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
    public abstract class Rule : DataObjectContainer<pswdrule>
    {
        #region factory methods and classes

        /// <summary>
        /// Built by the static initializer on first use of Rule. A duplicate type code would make
        /// Dictionary.Add throw there, failing type initialization for Rule.
        /// </summary>
        private static RuleFactoryMap _rulemap = new RuleFactoryMap();

        public static Rule Create(pswdrule r)
        {
            Rule retval = null;
            RuleFactory rf;

            // An unknown ruletype returns null rather than throwing, so callers must check the
            // result.
            if(_rulemap.TryGetValue(r.ruletype, out rf))
            {
                retval = rf.Create();
                // Init replaces the record set by the constructor, so the rule's Type and Count
                // then come from r.
                retval.Init(r);
            }

            return retval;
        }

        private abstract class RuleFactory
        {
            protected long _ruletype;
            public abstract Rule Create();

            public long Type
            {
                get { return _ruletype; }
            }
        }

        private class GenericRuleFactory<T> : RuleFactory where T : Rule, new()
        {
            public GenericRuleFactory()
            {
                // Builds one throwaway instance only to read the type code its constructor writes,
                // so the map needs no separate table of codes.
                T temp = new T();
                _ruletype = temp.Type;
            }

            public override Rule Create()
            {
                return new T();
            }
        }

        private class RuleFactoryMap : Dictionary<long, Rule.RuleFactory>
        {
            private void Add(Rule.RuleFactory factory)
            {
                base.Add(factory.Type, factory);
            }

            public RuleFactoryMap()
            {
                Add(new Rule.GenericRuleFactory<QuotaCountRule>());
                Add(new Rule.GenericRuleFactory<LowercaseRule>());
                Add(new Rule.GenericRuleFactory<UppercaseRule>());
                Add(new Rule.GenericRuleFactory<AlphabeticRule>());
                Add(new Rule.GenericRuleFactory<NumbersRule>());
                Add(new Rule.GenericRuleFactory<SpecialCharsRule>());
                Add(new Rule.GenericRuleFactory<AlphanumericRule>());
                Add(new Rule.GenericRuleFactory<NoUsernameMatchRule>());
                Add(new Rule.GenericRuleFactory<RotationFreqRule>());
                Add(new Rule.GenericRuleFactory<NoRotationRule>());
                Add(new Rule.GenericRuleFactory<ReuseFreqRule>());
                Add(new Rule.GenericRuleFactory<MaxLengthRule>());
                Add(new Rule.GenericRuleFactory<MinLengthRule>());
                Add(new Rule.GenericRuleFactory<MaxRepeatRule>());
                Add(new Rule.GenericRuleFactory<MaxRepeatedSubstringRule>());
                Add(new Rule.GenericRuleFactory<ChangeFreqRule>());
                Add(new Rule.GenericRuleFactory<DisablePswdChangeRule>());
                Add(new Rule.GenericRuleFactory<ExpirationFreqRule>());
                Add(new Rule.GenericRuleFactory<ExpiresOnFirstuseRule>());
                Add(new Rule.GenericRuleFactory<ManualReleaseFailedLoginLockoutRule>());
                Add(new Rule.GenericRuleFactory<AutoReleaseFailedLoginLockoutRule>());
                Add(new Rule.GenericRuleFactory<FailedLoginLockoutRule>());
                Add(new Rule.GenericRuleFactory<LockoutIdleAccountRule>());
            }
        } // class RuleFactoryMap : Dictionary<long, RuleFactory>

        #endregion

        /// <summary>
        /// Stores the subclass's type code in the record. The factory map keys each factory by this
        /// value, so every subclass needs a distinct code.
        /// </summary>
        protected Rule(RuleType type)
        {
            dataObject.ruletype = (long) type;
        }

        public long Type
        {
            get { return dataObject.ruletype; }
        }

        /// <summary>
        /// Threshold that most rules read. Depending on the subclass it is a character quota, a
        /// length, a run length, a day count or a history count.
        /// </summary>
        public long Count
        {
            get { return dataObject.pswdcount; }
            set { dataObject.pswdcount = value; }
        }

        public virtual void Init(pswdrule r)
        {
            dataObject = r.Clone() as pswdrule;
        }
    } // class Rule : DataObjectContainer<pswdrule>
} // namespace Meldanix.core.PasswordPolicy
