/*
 * Event data that pairs an action or rule with the repository path it was raised for. Both values
 * are set once in the constructor and are read-only to handlers afterward.
 */
using System;

using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;


namespace Meldanix.Configuration.Repository.Events
{
    public class ActionOrRuleEventArgs : EventArgs
    {
        public ActionOrRuleEventArgs(IActionOrRule actionOrRule, RepositoryPath path)
        {
            ActionOrRule = actionOrRule;
            this.RepositoryPath = path;
        }

        public IActionOrRule ActionOrRule
        {
            get;
            private set;
        }

        public RepositoryPath RepositoryPath
        {
            get;
            private set;
        }   

    }
}
