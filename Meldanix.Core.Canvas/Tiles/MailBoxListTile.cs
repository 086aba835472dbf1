/*
 * Lists each new internal mail message for the session as a link item named by its subject and
 * carrying its message ID. The list's color, sorting and model conversion come from ListTile.
 */
using System.Collections.Specialized;
using Meldanix.Core;
using Meldanix.Core.Mail;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Core.Canvas.Tiles
{
	public class MailBoxListTile : ListTile
	{
		public MailBoxListTile(ITile data)
			: base(data)
		{
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.MailBoxListTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);

			foreach (IReadInternalMailMessage message in InternalMailMessage.GetMessages(session, Status.New))
			{
				NameValueCollection parameters = new NameValueCollection();
				parameters["Name"] = message.Subject;
				parameters["MessageId"] = message.ID.ToString();
				AddItem("Meldanix.Canvas.Tiles.MailBoxListItem", parameters);
			}
		}
	}
}
