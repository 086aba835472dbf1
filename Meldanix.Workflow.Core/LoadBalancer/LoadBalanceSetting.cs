/*
 * Exposes one stored load-balance rule, held in a FenteLor.advancedstate data object, through the
 * read-only ILoadBalanceSetting properties. The constructor rejects a blank data source name or a
 * null object, and the base container keeps both. Each property reads the matching field of that
 * object on every access, so nothing is cached here.
 */
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.LoadBalancer
{
    using FenteLor;
    using Meldanix.Workflow.Data;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    internal class LoadBalanceSetting : WFCoreDataObjectContainer<FenteLor.advancedstate>, Meldanix.Workflow.LoadBalancer.ILoadBalanceSetting
    {
        #region Constructors

        public LoadBalanceSetting(string dataSourceName, FenteLor.advancedstate dataObject)
            : base(dataSourceName, dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName);
            Guard.VerifyArgumentNotNull(dataObject);
        }

        #endregion Constructors

        #region ILoadBalanceSetting Implementation

        public long ID
        {
            get
            {
                // ID is taken from the usernum field of the data object.
                return this.dataObject.usernum;
            }
        }

        public long Percentage
        {
            get { return this.dataObject.percentofdocs; }
        }


        public OperatorType KeyOperator
        {
            // The stored keyoperator number is cast straight to OperatorType with no range check,
            // so a number with no named member comes back as that raw value.
            get { return (OperatorType)dataObject.keyoperator; }
        }

        public long KeywordTypeID
        {
            get { return this.dataObject.keytypenum; }
        }

        public string KeywordValue
        {
            get { return this.dataObject.keywordvalue; }
        }

        #endregion ILoadBalanceSetting Implementation
    }
}
