/*
 * Holds a reading group's message template text for one numeric message type; Save inserts the row
 * when it is new and updates it otherwise.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer {
	internal class CustomMessageTemplate : CoreDataObjectContainerSessionBased<rgmessagetempl> {
		public CustomMessageTemplate() {
			// Keep from exposing Session property publicly
			Session = null;
		}

		public long ReadingGroupID {
			get { return dataObject.readinggroupnum; }
			set { dataObject.readinggroupnum = value; }
		}

		public string MessageTemplate {
			get { return dataObject.rgmessagetemplate; }
			set { dataObject.rgmessagetemplate = value; }
		}

		public long MessageType {
			get { return dataObject.rgmessagetype; }
			set { dataObject.rgmessagetype = value; }
		}

		#region Saving

		internal void Save() {
			DataAccess da = new DataAccess(Session);
			if (!dataObject.IsNew) {
				da.Update(this);
			} else {
				da.Insert(this);
			}
		}

		#endregion
	}
}
