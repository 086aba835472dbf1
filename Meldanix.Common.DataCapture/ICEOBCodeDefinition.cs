/*
 * Wraps one rcmcapturecodes row with pass-through properties over the inherited dataObject. Each
 * code row points at a claim through ClaimItemNum and at a service line through
 * ClaimDetailItemNum, the keys that ICEOBClaim and ICEOBClaimDetail expose.
 */
using System;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A code (with its definition) found on an EOB claim line: one row of the rcmcapturecodes table.
    /// </summary>
    public class ICEOBCodeDefinition : CoreDataObjectContainerDataSourceBased<rcmcapturecodes>
    {
        public ICEOBCodeDefinition() { }

        public long CodeItemNum
        {
            get { return base.dataObject.codeitemnum; }
            set { base.dataObject.codeitemnum = value; }
        }

        public long ClaimItemNum
        {
            get { return base.dataObject.claimitemnum; }
            set { base.dataObject.claimitemnum = value; }
        }

        public long ClaimDetailItemNum
        {
            get { return base.dataObject.clmdetailitemnum; }
            set { base.dataObject.clmdetailitemnum = value; }
        }

        /// <summary>
        /// A raw long with no enum cast, so any code type number is stored and returned unchanged.
        /// </summary>
        public long CodeType
        {
            get { return base.dataObject.codetype; }
            set { base.dataObject.codetype = value; }
        }

        /// <summary>
        /// The short code and its longer definition text are kept side by side in the same row.
        /// </summary>
        public string CodeAbbrev
        {
            get { return base.dataObject.codeabbreviation; }
            set { base.dataObject.codeabbreviation = value; }
        }

        public string CodeDefinition
        {
            get { return base.dataObject.codedefinition; }
            set { base.dataObject.codedefinition = value; }
        }
    }
}
