using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.UserOption;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Diagnostics;
using System.Linq;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class represents the value of a single option
    /// </summary>
    [DebuggerDisplay("{OptionName}: {DataType}")]
    public class PolicyUserOption : DataObjectContainer<cvspolicyoption>, IDataIndexedByName
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public PolicyUserOption()
        {
            // The property list always starts empty, even when the option is wrapped around
            // existing data.
            this.Properties = new PolicyUserOptionPropertyList();
        }

        /// <summary>
        /// Construct an instance with the corresponding data container
        /// </summary>
        /// <param name="optionData"></param>
        public PolicyUserOption(cvspolicyoption optionData)
        {
            // Only the data container is adopted. The property rows are not loaded from it.
            this.dataObject = optionData;
            this.Properties = new PolicyUserOptionPropertyList();
        }

        /// <summary>
        /// Gets or sets the ID of the containing policy
        /// </summary>
        public long PolicyId
        {
            get
            {
                return this.dataObject.cvspolicynum;
            }
            set
            {
                this.dataObject.cvspolicynum = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the option
        /// </summary>
        public string OptionName
        {
            get
            {
                return this.dataObject.optionname;
            }
            set
            {
                this.dataObject.optionname = value;
            }
        }

        /// <summary>
        /// Gets or sets the data type of the option
        /// </summary>
        public CanvasUserOptionDataTypes DataType
        {
            get
            {
                // Stored as a long and cast to the enum, so an unknown stored number passes
                // through without any check.
                return (CanvasUserOptionDataTypes)this.dataObject.datatype;
            }
            set
            {
                this.dataObject.datatype = (long)value;
            }
        }

        /// <summary>
        /// Gets or sets the value if the option type is integer
        /// </summary>
        public long IntOption
        {
            get
            {
                return this.dataObject.intoption;
            }
            set
            {
                this.dataObject.intoption = value;
            }
        }

        /// <summary>
        /// Gets or sets the value if the option type is date
        /// </summary>
        public DateTime DateOption
        {
            get
            {
                return this.dataObject.dateoption;
            }
            set
            {
                this.dataObject.dateoption = value;
            }
        }

        /// <summary>
        /// Gets or sets the value if the option type is string
        /// </summary>
        public string CharOption
        {
            get
            {
                return this.dataObject.charoption;
            }
            set
            {
                this.dataObject.charoption = value;
            }
        }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description
        {
            get
            {
                return this.dataObject.cvsdescription;
            }
            set
            {
                this.dataObject.cvsdescription = value;
            }
        }

        /// <summary>
        /// Gets or sets the numeric flags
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
        /// Gets the list of arbitrary properties regarding the option
        /// </summary>
        public PolicyUserOptionPropertyList Properties { get; private set; }

        /// <summary>
        /// Gets the name of the option
        /// </summary>
        public string Name
        {
            get { return this.OptionName; }
        }

        /// <summary>
        /// Merge a user option into the PolicyOptionModel
        /// </summary>
        /// <param name="policyOptionModel">The PolicyOptionModel to merge the values into</param>
        /// <param name="policyUserOption">The user option to use</param>
        public static void MergeUserOption(PolicyOptionModel policyOptionModel, PolicyUserOption policyUserOption)
        {
            // Any merged user value marks the option as configured. ToDataObject saves only
            // configured options.
            policyOptionModel.IsConfigured = true;

            policyOptionModel.IntOption = policyUserOption.IntOption;
            policyOptionModel.DateOption = policyUserOption.DateOption;
            policyOptionModel.CharOption = policyUserOption.CharOption;
            policyOptionModel.Description = policyUserOption.Description;
            policyOptionModel.Flags = (PolicyOptionFlags)policyUserOption.Flags;

            using (policyOptionModel.Properties.PerformBulkModifications())
            {
                foreach (var option in policyUserOption.Properties)
                {
                    // Property names are matched with a case-sensitive Equals. A name that appears
                    // more than once in the user list overwrites the same model entry, so the last
                    // one wins.
                    var optionModel = policyOptionModel.Properties.FirstOrDefault(prop => prop.PropertyName.Equals(option.Key));
                    if (optionModel != null)
                    {
                        optionModel.PropertyValue = option.Value;
                    }
                    else
                    {
                        // A property with no match in the model is added and tagged with the
                        // model's policy and option name.
                        optionModel = new PolicyOptionPropertyModel() { PolicyId = policyOptionModel.PolicyId }; 
                        optionModel.OptionName = policyOptionModel.Name;
                        optionModel.PropertyName = option.Key;
                        optionModel.PropertyValue = option.Value;
                        policyOptionModel.Properties.Add(optionModel);
                    }

                }
            }
        }
    }
}
