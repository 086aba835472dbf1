/*
 * Fills email notification templates for a bid. The constructor picks a template ID from the
 * insurer-by-insurance-type record that matches the bid's insurer and its case's insurance type,
 * choosing the column by notification type, and loads that template when the ID is nonzero.
 * PopulateTokenMap fills TokenMap with "%Bid.", "%Case.", "%Contact.", "%Prospect." and "%User."
 * keys taken from the bid, its case, its contact, its insurer and the session user;
 * TryReplaceTokens hands the template to the base class. getDisplayTokenList builds a static,
 * cached table of display names for those tokens, grouped by localized section names.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Core.Notifications;
using Meldanix.Entity;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.Marketplace.Notifier
{
    // The Core notification template that NotifierBase works with, not the entity one.
    using Notification = Meldanix.Core.Notifications.Notification;

    public class MarketplaceNotifier : NotifierBase
    {
        private Bid _bid;
        private Session _session;
        private MkplNotificationType _type;
        private Notification _notification;
        /// <summary>
        /// Shared by every instance and session once set; the first call to getDisplayTokenList
        /// fills it.
        /// </summary>
        private static Dictionary<String, Dictionary<string, string>> _tokens;

        /// <summary>
        /// Returns section name to (field display name to token string). A field is listed when its
        /// UIParameters is exactly "token"; contact fields must also be one of three wanted names.
        /// The four type lookups run on each call, even when the cached table is returned.
        /// </summary>
        public static Dictionary<String, Dictionary<string, string>> getDisplayTokenList(Session session)
        {
            TypeRepository repo = TypeRepository.GetRepository(session);

            EntityType bidType = repo.GetType(DataConstants.Entity.Bid.TypeName);
            EntityType caseType = repo.GetType(DataConstants.Entity.RiApp.TypeName);
            EntityType contactType = repo.GetType(DataConstants.Entity.Contact.TypeName);
            EntityType reinsurerType = repo.GetType(DataConstants.Entity.Insurer.TypeName);

            if (_tokens != null)
                return _tokens;

            Dictionary<string, Dictionary<string, string>> tokens = new Dictionary<string, Dictionary<string, string>>();

            Dictionary<string, string> BidTokens = new Dictionary<string, string>();

            foreach (EntityField f in bidType.Fields)
            {
                if (f.UIParameters.Equals("token",StringComparison.InvariantCulture))
                {
                    // Dictionary.Add throws on a repeated key, so two token fields with the same
                    // display name in one type fail the build.
                    BidTokens.Add(f.DisplayName, String.Format("%Bid.{0}", f.Name));
                }
            }

            Dictionary<string, string> CaseTokens = new Dictionary<string, string>();

            foreach (EntityField f in caseType.Fields)
            {
                if (f.UIParameters.Equals("token", StringComparison.InvariantCulture))
                {
                    CaseTokens.Add(f.DisplayName, String.Format("%Case.{0}", f.Name));

                }
            }

            // Only contact number, name and email can become contact tokens, and each still needs
            // the "token" UI parameter.
            List<String> wantedContactFields = new List<string>();
            wantedContactFields.Add(DataConstants.Entity.Contact.ContactNum);
            wantedContactFields.Add(DataConstants.Entity.Contact.Name);
            wantedContactFields.Add(DataConstants.Entity.Contact.Email);

            Dictionary<string, string> ContactTokens = new Dictionary<string, string>();

            foreach (EntityField f in contactType.Fields)
            {
                if (wantedContactFields.Contains(f.Name) && f.UIParameters.Equals("token", StringComparison.InvariantCulture))
                {
                    ContactTokens.Add(f.DisplayName, String.Format("%Contact.{0}", f.Name));
                }
            }

            Dictionary<string, string> ReinsurerTokens = new Dictionary<string, string>();

            // Insurer tokens are not filtered by UI parameter; the two fields are listed by
            // constant and labeled with their display names.
            ReinsurerTokens.Add(reinsurerType.Fields.Find(DataConstants.Entity.Insurer.InsurerNum).DisplayName, String.Format("%Prospect.{0}", DataConstants.Entity.Insurer.InsurerNum));
            ReinsurerTokens.Add(reinsurerType.Fields.Find(DataConstants.Entity.Insurer.InsurerName).DisplayName, String.Format("%Prospect.{0}", DataConstants.Entity.Insurer.InsurerName));

            Dictionary<string, string> UserTokens = new Dictionary<string, string>();

            // User tokens have fixed keys that match the ones PopulateTokenMap writes from the
            // session user.
            UserTokens.Add(Strings.GetString("STR_MP_USEREMAIL"), "%User.Email");
            UserTokens.Add(Strings.GetString("STR_MP_USERREALNAME"), "%User.Name");
            UserTokens.Add(Strings.GetString("STR_MP_USERNAME"), "%User.Username");


            tokens.Add(Strings.GetString("STR_MP_BID"), BidTokens);
            tokens.Add(Strings.GetString("STR_MP_CASE"), CaseTokens);
            tokens.Add(Strings.GetString("STR_MP_CONTACT"), ContactTokens);
            tokens.Add(Strings.GetString("STR_MP_REINSURER"), ReinsurerTokens);
            tokens.Add(Strings.GetString("STR_MP_USER"), UserTokens);

            // Stored only after every section is built, so an exception earlier leaves the cache
            // empty for the next call.
            _tokens = tokens;
            return tokens;
        }

        public Notification Notification { get { return _notification; } }

        /// <summary>
        /// Leaves the bid and session unset, so this instance can only describe the notifier's
        /// scope, not fill tokens.
        /// </summary>
        internal MarketplaceNotifier() { ProcessScope = NotificationProcessScope.Email; }

        public MarketplaceNotifier(Bid bid, Session session, MkplNotificationType type)
        {
            _bid = bid;
            _session = session;
            _type = type;
            ProcessScope = NotificationProcessScope.Email;

            // Reading bid.Case loads and caches the related case on the bid.
            long notificationId = GetNotificationId(
                Convert.ToInt64(_bid.GetValue(DataConstants.Entity.Bid.insurerNum)),
                Convert.ToInt64(bid.Case.GetValue(DataConstants.Entity.RiApp.instype)),
                type);

            // An ID of 0 means no template is configured, and Notification then stays null.
            if (notificationId != 0)
            {
                _notification = Notification.FromID(_session.DataSourceName, notificationId);
            }
        }

        /// <summary>
        /// The query is expected to yield the single record for this insurer and insurance type.
        /// For example, AcceptBid reads AcceptTemplateNum from it; a null column gives 0.
        /// </summary>
        private long GetNotificationId(long prospectNum, long caseType, MkplNotificationType notificationType)
        {
            TypeRepository trepo = TypeRepository.GetRepository(_session);

            EntityType xtype = trepo.GetType(DataConstants.Entity.InsurerxType.TypeName);

            Query q = trepo.CreateQueryFromInlineDefinition(_session, string.Format("@{0}:*", xtype.Name));
            q.AddConstraint(DataConstants.Entity.InsurerxType.InsurerNum, prospectNum);
            q.AddConstraint(DataConstants.Entity.InsurerxType.InsuranceType, caseType);

            EntityItem ei = q.ExecuteForSingleResult();

            object item;

            switch (notificationType)
            {
                case MkplNotificationType.NewBid:
                    item = ei[DataConstants.Entity.InsurerxType.BidTemplateNum];
                    break;
                case MkplNotificationType.AcceptBid:
                    item = ei[DataConstants.Entity.InsurerxType.AcceptTemplateNum];
                    break;
                case MkplNotificationType.RejectBid:
                    item = ei[DataConstants.Entity.InsurerxType.RejectTemplateNum];
                    break;
                case MkplNotificationType.BindCase:
                    item = ei[DataConstants.Entity.InsurerxType.BindTemplateNum];
                    break;
                default:
                    // Any notification type outside the four handled ones throws.
                    throw new Exception();
            }
            if (item != null)
                return Convert.ToInt64(item);
            else
                return 0;
        }

        /// <summary>
        /// Every field of the bid, case and contact types gets a key such as "%Bid.fieldname"; null
        /// values become empty strings. Always returns true.
        /// </summary>
        public override bool PopulateTokenMap()
        {
            foreach (EntityField f in _bid.Type.Fields)
            {
                TokenMap.Add(String.Format("%Bid.{0}", f.Name), (_bid.GetValue(f.Name) ?? string.Empty).ToString());
            }

            foreach (EntityField f in _bid.Case.Type.Fields)
            {
                TokenMap.Add(String.Format("%Case.{0}", f.Name), (_bid.Case.GetValue(f.Name) ?? string.Empty).ToString());
            }

            EntityType type = _bid.Repository.GetType(DataConstants.Entity.Contact.TypeName);
            // The contact is found through the bid's contactNum field.
            EntityItem contact = _bid.Repository.GetItem(_session, type, Convert.ToInt64(_bid.GetValue(DataConstants.Entity.Bid.contactNum)));

            foreach (EntityField f in contact.Type.Fields)
            {
                TokenMap.Add(String.Format("%Contact.{0}", f.Name), (contact.GetValue(f.Name) ?? string.Empty).ToString());
            }

            // Prospect values are read through the bid's insurerNum reference with a dotted path
            // to the insurer fields.
            TokenMap.Add(String.Format("%Prospect.mkplprospectnum"), _bid.GetValueEx(String.Format("{0}.{1}", DataConstants.Entity.Bid.insurerNum, DataConstants.Entity.Insurer.InsurerNum)).ToString());
            TokenMap.Add(String.Format("%Prospect.mkplprospectname"), _bid.GetValueEx(String.Format("{0}.{1}", DataConstants.Entity.Bid.insurerNum, DataConstants.Entity.Insurer.InsurerName)).ToString());

            TokenMap.Add("%User.Email", _session.User.EmailAddress);
            TokenMap.Add("%User.Name", _session.User.RealName);
            TokenMap.Add("%User.Username", _session.User.Name);

            return true;
        }

        public override bool TryReplaceTokens(Notification notification, out string subject, out string message)
        {
            return base.TryReplaceTokens(notification, out subject, out message);
        }
    }
}
