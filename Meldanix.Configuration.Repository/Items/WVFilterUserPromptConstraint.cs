using System.Collections.Generic;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a filter user prompt constraint
    /// </summary>
    public class WVFilterUserPromptConstraint
    {
        private rmfilterentryattribute _dataObject;

        /// <summary>
        /// Constructor for the WVFilterUserPromptConstraint class.
        /// </summary>
        /// <param name="repository">The Repository that this item will belong to.</param>
        /// <param name="dbObject">The data object for this item.</param>
        public WVFilterUserPromptConstraint(Repository repository, rmfilterentryattribute dbObject)
        {
            // The repository argument is not used.
            _dataObject = dbObject;
        }

        internal rmfilterentryattribute dataObject
        {
            get
            {
                return _dataObject;
            }
        }

        /// <summary>
        /// ID of WVFilterUserPromptConstraint, System.Int64
        /// </summary>
        public long ID
        {
            get
            {
                return _dataObject.filterentryid;
            }
        }

        /// <summary>
        /// DataAddress of WVFilterUserPromptConstraint, Collection<long>
        /// </summary>
        public IEnumerable<long> DataAddress
        {
            get
            {
                return RepositoryUtils.ConvertStringToDataAddress(_dataObject.dataaddress);
            }
        }

        /// <summary>
        /// Operator of WVFilterUserPromptConstraint, Meldanix.WorkView.wvOperator
        /// </summary>
        public wvOperator Operator
        {
            get
            {
                return (wvOperator)_dataObject.rmoperator;
            }
        }

        /// <summary>
        /// UserPromptString of WVFilterUserPromptConstraint, System.String
        /// </summary>
        public string Prompt
        {
            get
            {
                return _dataObject.promptstring;
            }
        }

        /// <summary>
        /// DropDownType of WVFilterUserPromptConstraint, Meldanix.WorkView.ConstraintDropDownType
        /// </summary>
        public ConstraintDropDownType DropDownType
        {
            get
            {
                // A raw cast of displaydataset, with no range check.
                return (ConstraintDropDownType)_dataObject.displaydataset;
            }
        }

        /// <summary>
        /// Required of WVFilterUserPromptConstraint, System.Boolean
        /// </summary>
        public bool Required
        {
            get
            {
                // Only 1 means required. Any other value, including zero, reads as optional.
                return _dataObject.required == 1;
            }
        }

    }
}
