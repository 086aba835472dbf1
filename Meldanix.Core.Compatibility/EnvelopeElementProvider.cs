/*
 * Lists every envelope for the session as "Envelope" elements, whatever context is given. The ID
 * overload ignores both contextType and contextID and delegates with a null context. The object
 * overload ignores context and contextType too, so both overloads return the same full list.
 * Unlike the other providers, this one builds each element itself instead of going through
 * ElementProviderUtility.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Common.Core;

namespace Meldanix.Core.Compatibility
{
    internal class EnvelopeElementProvider : ElementProvider
    {
        #region Constants

        private static string[] _collections = new string[] { "envelope", "envelopes" };
        /// <summary>
        /// Only the none constant and the empty string are advertised, since no specific context is
        /// used.
        /// </summary>
        private static string[] _contexts = new string[] { GlobalConstants.ContextNone, "" };

        #endregion // Constants

        #region Protected Methods

        internal override string[] CollectionTypes
        {
            get
            {
                return _collections;
            }
        }

        internal override string[] ContextTypes
        {
            get
            {
                return _contexts;
            }
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, long contextID, ElementProviderProperties properties)
        {
            return GetElements<Telement, TelementList>(session, contextType, null, properties);
        }

        internal override TelementList GetElements<Telement, TelementList>(Session session, string contextType, Object context, ElementProviderProperties properties)
        {
            var list = new TelementList();
            list.Initialize(session, "Envelope");
            foreach (Envelope envelope in Envelope.GetEnvelopes(session))
            {
                var envelopeElement = new Telement();
                envelopeElement.Initialize(session, "Envelope");
                // bitmapID takes the large icon ID and iconID the small one.
                envelopeElement.Properties.Add("bitmapID", envelope.LargeIconID);
                envelopeElement.Properties.Add("iconID", envelope.SmallIconID);
                envelopeElement.Properties.Add("ID", envelope.ID);
                envelopeElement.Properties.Add("Name", envelope.Name);
                // Owner holds whether the current user owns the envelope, not an owner ID; the ID
                // itself is stored as userID below.
                envelopeElement.Properties.Add("Owner", envelope.OwnedByCurrentUser);
                // Permissions is stored as a 64-bit integer through Convert.ToInt64.
                envelopeElement.Properties.Add("permissionLevel", Convert.ToInt64(envelope.Permissions));
                envelopeElement.Properties.Add("userID", envelope.UserID);

                list.Add(envelopeElement);
            }

            return list;
        }
        #endregion // Protected Methods
    }
}
