/*
 * Persists a change set by building a change recorder over a new database context for the named
 * data source. It also exposes settable properties for actions, conditions, a condition group and
 * several long identifiers.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Common.Core.UnityForms.CustomActions;

namespace Meldanix.Core.DataAccessAdapter
{
    public partial class ChangeRecorderWrapper
    {
        public virtual void PersistChanges(string dataSource, ChangeEvent changeSet)
        {
            // A fresh context and recorder are built on every call, and nothing is kept between
            // calls.
            ChangeRecorder.Create(new DatabaseContext(dataSource)).PersistChanges(changeSet);
        }

        public List<IFormAction> Actions { get; set; }

        public virtual List<IFormCondition> AllConditions { get; set; }

        public virtual ConditionGroup ConditionGroup { get; set; }

        public long ID { get; set; }

        public long Type { get; set; }
        public long Connector { get; set; }
        public long Parentnum { get; set; }
    }
}
