using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Diagnostics;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class represents a policy (set of defaults) of <see cref="UserOption"/> values
    /// </summary>
    [DebuggerDisplay("{PolicyName}({Id})")]
    public class UserOptionPolicy : DataObjectContainer<cvspolicy>, IDataIndexedById
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public UserOptionPolicy()
        {
            this.UserOptions = new PolicyUserOptionList();
        }

        /// <summary>
        /// Construct an instance with the specified id
        /// </summary>
        /// <param name="id"></param>
        public UserOptionPolicy(long id)
        {
            // dataObject is used without being set in this constructor, so it relies on the base
            // class creating it.
            this.dataObject.cvspolicynum = id;
            this.UserOptions = new PolicyUserOptionList();
        }

        /// <summary>
        /// Construct an instance around a DataObject
        /// </summary>
        /// <param name="policyData"></param>
        public UserOptionPolicy(cvspolicy policyData)
        {
            this.dataObject = policyData;
            this.UserOptions = new PolicyUserOptionList();
        }

        /// <summary>
        /// Gets the unique id of the policy
        /// </summary>
        public long Id
        {
            get
            {
                // Id and ID both read cvspolicynum.
                return this.dataObject.cvspolicynum;
            }
        }

        /// <summary>
        /// Gets or sets the name of the policy
        /// </summary>
        public string PolicyName
        {
            get
            {
                return this.dataObject.policyname;
            }
            set
            {
                this.dataObject.policyname = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the policy
        /// </summary>
        public string Description
        {
            get
            {
                return this.dataObject.cvspolicydesc;
            }
            set
            {
                this.dataObject.cvspolicydesc = value;
            }
        }

        /// <summary>
        /// Gets or sets the policy priority (how discretionary skip levels are)
        /// </summary>
        public long Priority
        {
            get
            {
                return this.dataObject.priority;
            }
            set
            {
                this.dataObject.priority = value;
            }
        }

        /// <summary>
        /// Gets or sets the numeric flags for the policy
        /// </summary>
        public long Flags
        {
            get
            {
                return this.dataObject.flags;
            }
            set
            {
                this.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Gets the list of option configurations in this policy
        /// </summary>
        public PolicyUserOptionList UserOptions { get; private set; }

        /// <summary>
        /// Retrieve the unique id of the data object 
        /// </summary>
        public long ID
        {
            get { return this.dataObject.cvspolicynum; }
        }

        /// <summary>
        /// Converts an OptionPolicy to a UserOptionsPolicyModel
        /// </summary>
        /// <returns>The UserOptionsPolicyModel</returns>
        public UserOptionPolicyModel ToModel()
        {
            UserOptionPolicyModel userOptionsPolicyModel = new UserOptionPolicyModel(this.Id);
            userOptionsPolicyModel.Name = this.PolicyName;
            userOptionsPolicyModel.Description = this.Description;
            userOptionsPolicyModel.Priority = this.Priority;
            userOptionsPolicyModel.Flags = this.Flags;

            using (userOptionsPolicyModel.UserOptions.PerformBulkModifications())
            {
                // Every default option for the client framework appears in the model, whether the
                // policy configures it or not. Options stored in the policy that have no default
                // are dropped.
                foreach (var option in UserOption.GetDefaultOptions(UnityFoundationClient.ClientFramework))
                {
                    var optionModel = option.ToPolicyOptionModel(this.Id);
                    // User values are found by option name and overlay the defaults. An option
                    // without a user value keeps its default and stays unconfigured.
                    var userSetOptionValue = this.UserOptions.Find(option.Optionname);
                    if (userSetOptionValue != null)
                    {
                        PolicyUserOption.MergeUserOption(optionModel, userSetOptionValue);
                    }
                    userOptionsPolicyModel.UserOptions.Add(optionModel);
                }
            }

            return userOptionsPolicyModel;
        }
    }
}
