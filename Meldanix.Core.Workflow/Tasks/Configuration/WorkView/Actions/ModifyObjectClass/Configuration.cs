using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {
	/// <summary>
	/// Application and class IDs default to 0, meaning not set; 0 is never written.
	/// </summary>
	public class Configuration : TaskConfigurationBase {

        private long _applicationID;
        private long _classID;

        #region Public Properties

        /// <summary>
        /// Gets or sets the application ID used.
        /// </summary>
        /// <remarks>
        /// This property can be `0`.
        /// </remarks>
        /// <value>The application ID.</value>
        public long ApplicationID {
			get {
				return this._applicationID;
			}
			set {
				this.SetField(ref this._applicationID, value);
			}
		}

        /// <summary>
        /// Gets or sets the object classification used.
        /// </summary>
        /// <remarks>
        /// This property can be `0`.
        /// </remarks>
        /// <value>The object classification ID.</value>
        public long ClassID {
			get {
				return this._classID;
			}
			set {
				this.SetField(ref this._classID, value);
			}
		}

        #endregion Public Properties

		/// <summary>
		/// Reads the task-specific configuration from the given reader.
		/// </summary>
		/// <param name="ctx">Configuration serialization context.</param>
		/// <param name="reader">Configuration reader to read from.</param>
		/// <exception cref="ArgumentNullException">
		/// `reader` is `null`.
		/// </exception>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
			Guard.VerifyArgumentNotNull(reader, "reader");

            Meldanix.Workflow.Tasks.IItemID applicationIDObj = null;
            // The application ID is stored as an item ID object, so only its numeric ID is kept.
            if (reader.TryGetValue(PropertyNames.ApplicationID, out applicationIDObj))
				this.ApplicationID = applicationIDObj.ID;

			long id;

			// ClassID may be stored as a plain number or as an item ID object; the plain form is
			// tried first and ends the read when found.
			if(reader.TryGetValue(PropertyNames.ClassID, out id))
			{
				this.ClassID = id;
				return;
			}

            // Possibility that id is an IItemID object and
            // therefore requires extra handing to retrieve id value.
            Meldanix.Workflow.Tasks.IItemID classIDObj = null;
			if(reader.TryGetValue(PropertyNames.ClassID, out classIDObj))
				this.ClassID = classIDObj.ID;
		}

		/// <summary>
        /// Writes the task-specific configuration to the given writer.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>
		/// <param name="writer">Configuration writer to write to.</param>
		/// <exception cref="ArgumentNullException">
        /// `writer` is `null`.
        /// </exception>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
			Guard.VerifyArgumentNotNull(writer, "writer");

            // Zero IDs are omitted, so reading them back leaves the properties at 0.
            if (this.ApplicationID != 0)
				writer.Set(PropertyNames.ApplicationID, IDType.ApplicationID, this.ApplicationID);

			if(this.ClassID != 0)
				writer.Set(PropertyNames.ClassID, IDType.ClassID, this.ClassID);
		}

	}

}
