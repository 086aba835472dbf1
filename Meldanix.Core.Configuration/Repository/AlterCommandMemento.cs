/*
 * Bundles a repository command with a list of alter queries, a WVClass and an application ID; both
 * constructors start the list empty, and the parameterless one leaves Command null.
 */
namespace Meldanix.Core.Configuration.Repository
{
    using System.Collections.Generic;
    using Meldanix.Core.Configuration.Repository.Data;
    using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;

    class AlterCommandMemento
    {
        public AlterCommandMemento(RepositoryHandler.Command command)
        {
            this.Command = command;
            this.SuccessfulAlterQueries = new List<AlterQuery>();
        }

        public AlterCommandMemento()
        {
            this.SuccessfulAlterQueries = new List<AlterQuery>();
        }

        public RepositoryHandler.Command Command { get; set; }

        /// <summary>
        /// The private setter means callers add to this one list instead of replacing it, so it is
        /// never null after construction.
        /// </summary>
        public List<AlterQuery> SuccessfulAlterQueries { get; private set; }

        public WVClass WVClass { get; set; }

        public long ApplicationID { get; set; }
    }
}
