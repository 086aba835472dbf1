/*
 * Exposes envelope operations to the Unity provider: listing, creating, renaming, sharing and
 * deleting envelopes, and adding or removing their documents. Each service method first requires a
 * session, then looks up the envelope by ID among those that Envelope.GetEnvelopes returns for
 * that session, so an ID outside that list counts as not found. Most methods then do nothing, or
 * reply with an empty list or None flags, when the envelope is missing; GetDocumentListForEnvelope
 * fails instead. The CreateElement overloads shape one envelope or share entry, and the
 * CreateElementList overloads wrap them for replies.
 */
using Meldanix.Core.Unity;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services
{
    [ServiceClass(typeof(UnityProvider), "Envelopes")]
    class EnvelopeService : ServiceClassBase
    {
        /// <summary>
        /// Builds the "Envelope" element that list and create replies carry; CreatedBy comes from
        /// the envelope's UserID and Permissions is sent as a long.
        /// </summary>
        internal static Element CreateElement(Envelope envelope)
        {
            Element ret = new Element("Envelope");

            ret["Name"] = envelope.Name;
            ret["Permissions"] = (long)envelope.Permissions;
            ret["ID"] = envelope.ID;
            ret["CreatedBy"] = envelope.UserID;

            return ret;
        }

        /// <summary>
        /// Builds one share entry: ID is the shared user's ID and Permissions is the flag value
        /// cast to long.
        /// </summary>
        internal static Element CreateElement(EnvelopeUser user)
        {
            Element ret = new Element("EnvelopeUser");

            ret["ID"] = user.UserId;
            ret["Permissions"] = (long)user.Permissions;

            return ret;
        }

        /// <summary>
        /// Elements are added in the order the list enumerates, one per envelope; an empty list
        /// gives an empty "EnvelopeList".
        /// </summary>
        private static ElementList CreateElementList(EnvelopeList envelopes)
        {
            ElementList result = new ElementList("EnvelopeList");

            foreach (Envelope env in envelopes)
            {
                Element tmp = CreateElement(env);
                result.Add(tmp);
            }

            return result;
        }

        private static ElementList CreateElementList(EnvelopeUserList userList)
        {
            ElementList wsList = new ElementList("EnvelopeUserList");

            foreach (EnvelopeUser user in userList)
            {
                Element tmp = CreateElement(user);
                wsList.Add(tmp);
            }

            return wsList;
        }

        [ServiceMethod("GetUsersEnvelopes")]
        [ServiceParameter("Envelopes", true, ServiceParameterDirection.Out)]
        private void GetEnvelopes()
        {
            ServiceUtility.RequireSession(this.Session);

            // Only envelopes returned for this session are listed, the same set the other methods
            // search by ID.
            EnvelopeList envelopeList = Envelope.GetEnvelopes(this.Session);
            this.SoaResponse.AddParameter("Envelopes", CreateElementList(envelopeList));
        }

        [ServiceMethod("DeleteEnvelope")]
        [ServiceParameter("EnvelopeID", true)]
        private void DeleteEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            // A missing or unknown EnvelopeID gives null here, so the call ends without error and
            // nothing is deleted.
            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));
            if (env != null)
                env.Delete();
        }

        [ServiceMethod("GetSharePermissions")]
        [ServiceParameter("UserID", true)]
        [ServiceParameter("EnvelopeID", true)]
        [ServiceParameter("PermissionFlags", true, ServiceParameterDirection.Out)]
        private void GetSharePermissions()
        {
            ServiceUtility.RequireSession(this.Session);

            // The reply always carries PermissionFlags: None when either the envelope or the
            // user's share is not found, so the caller cannot tell these two cases apart.
            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));
            if (env != null)
            {
                EnvelopeUser eUser = env.Shares.GetEnvelopeUser(this.GetRequestProperty("UserID", 0L));
                if (eUser != null)
                {
                    Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags permissions = eUser.Permissions;
                    this.SoaResponse.AddParameter("PermissionFlags", (long)permissions);
                }
                else
                    this.SoaResponse.AddParameter("PermissionFlags", (long)Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags.None);
            }
            else
            {
                this.SoaResponse.AddParameter("PermissionFlags", (long)Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags.None);
            }
        }

        [ServiceMethod("GetSharedUsers")]
        [ServiceParameter("EnvelopeID", true)]
        [ServiceParameter("EnvelopeUserList", true, ServiceParameterDirection.Out)]
        private void GetSharedUsers()
        {
            ServiceUtility.RequireSession(this.Session);

            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));
            if (env != null)
            {
                EnvelopeUserList eul = env.Shares;
                // For a found envelope whose Shares is null, no EnvelopeUserList parameter is
                // added, while a missing envelope gets an empty list.
                if (eul != null)
                {
                    this.SoaResponse.AddParameter("EnvelopeUserList", CreateElementList(eul));
                }
            }
            else
            {
                this.SoaResponse.AddParameter("EnvelopeUserList", new ElementList("EnvelopeUserList"));
            }
        }

        [ServiceMethod("CreateEnvelope")]
        [ServiceParameter("EnvelopeName", true)]
        [ServiceParameter("Shares", false)]
        [ServiceParameter("Envelope", true, ServiceParameterDirection.Out)]
        private void CreateEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            // Each share element carries "uID" and "flags", both read with Convert.ToInt64; for
            // example flags "3" becomes 3 and is cast straight to EnvelopePermissionFlags.
            ElementList sharesList = this.GetRequestElementList("Shares");
            string name = this.GetRequestProperty("EnvelopeName", string.Empty);
            // Because the default is an empty string, a missing EnvelopeName fails here, before
            // any envelope is created.
            Meldanix.Types.Guard.StringIsNotNullOrEmpty(name, "EnvelopeName");
            
            Envelope env = Envelope.Create(this.Session, name);
            // The envelope is saved before any ShareEnvelope calls, and this method does not save
            // it again afterwards.
            env.Save();

            if (sharesList != null)
            {
                foreach (Element e in sharesList)
                    env.ShareEnvelope(System.Convert.ToInt64(e["uID"]), (Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags)System.Convert.ToInt64(e["flags"]));
            }

            // The reply is built after the shares are applied, from the same envelope object.
            this.SoaResponse.AddParameter("Envelope", CreateElement(env));
        }

        [ServiceMethod("UpdateEnvelopeProperties")]
        [ServiceParameter("EnvelopeName", false)]
        [ServiceParameter("Shares", false)]
        [ServiceParameter("EnvelopeID", true)]
        private void UpdateEnvelopeProperties()
        {
            ServiceUtility.RequireSession(this.Session);

            ElementList sharesList = this.GetRequestElementList("Shares");
            string name = this.GetRequestProperty("EnvelopeName", string.Empty);
            long envID = this.GetRequestProperty("EnvelopeID", 0L);

            Envelope env = Envelope.GetEnvelopes(this.Session).Find(envID);
            if (env != null)
            {
                // An empty or missing name keeps the current one, so this method cannot set a
                // blank name.
                if (name.Length > 0)
                    env.Name = name;

                if (sharesList != null)
                {
                    // Only the users listed in Shares are passed to ShareEnvelope, each with the
                    // flags given for it.
                    foreach (Element e in sharesList)
                        env.ShareEnvelope(System.Convert.ToInt64(e["uID"]), (Meldanix.Common.Core.Enumerations.EnvelopePermissionFlags)System.Convert.ToInt64(e["flags"]));
                }

                // Save runs once, after the name and share changes, and only when the envelope was
                // found.
                env.Save();
            }
        }

        [ServiceMethod("AddDocumentsToEnvelope")]
        [ServiceParameter("DocumentList", true)]
        [ServiceParameter("EnvelopeID", true)]
        private void AddDocumentsToEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            // Each element's "ID" property is converted to a long document ID; with an unknown
            // envelope the list is read but not used.
            ElementList docList = this.GetRequestElementList("DocumentList");
            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));

            if (env != null)
            {
                // Documents are added one ID at a time in list order, so a failure part way leaves
                // the earlier ones added.
                foreach (Element e in docList)
                    env.AddDocumentByID(System.Convert.ToInt64(e.Properties["ID"]));
            }
        }

        [ServiceMethod("RemoveDocumentsFromEnvelope")]
        [ServiceParameter("DocumentList", true)]
        [ServiceParameter("EnvelopeID", true)]
        private void RemoveDocumentsFromEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            ElementList docList = this.GetRequestElementList("DocumentList");
            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));

            if (env != null)
            {
                // Mirrors AddDocumentsToEnvelope, removing each listed document ID in turn.
                foreach (Element e in docList)
                    env.RemoveDocument(System.Convert.ToInt64(e.Properties["ID"]));
            }
        }

        [ServiceMethod("RemoveAllDocumentsFromEnvelope")]
        [ServiceParameter("EnvelopeID", true)]
        private void RemoveAllDocumentFromEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            Envelope env = Envelope.GetEnvelopes(this.Session).Find(this.GetRequestProperty("EnvelopeID", 0L));

            // An unknown envelope ID leaves everything unchanged and reports no error.
            if (env != null)
                env.RemoveAllDocuments();
        }

        [ServiceMethod("GetDocumentListForEnvelope")]
        [ServiceParameter("EnvelopeID", true)]
        [ServiceParameter("DocumentList", true, ServiceParameterDirection.Out)]
        private void GetDocumentListForEnvelope()
        {
            ServiceUtility.RequireSession(this.Session);

            EnvelopeList eList = Envelope.GetEnvelopes(this.Session);
            long requestEnvelopeID = this.GetRequestProperty("EnvelopeID", 0L);
            Envelope env = eList.Find(requestEnvelopeID);
            // Unlike the other methods, a missing envelope raises an error here instead of an
            // empty reply.
            Meldanix.Types.Guard.VerifyArgumentNotNull(env, "envelope");

            // The document results are disposed when the block ends, so serialization must finish
            // inside it.
            using (DocumentResults docR = env.Documents)
            {
                this.SoaResponse.AddParameter("DocumentList", Unity.UnitySerializer.Serialize(docR, this.Session));
            }
        }
    }
}
