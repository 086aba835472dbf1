using System;

using Meldanix.Applications.Web;

using Meldanix.Core.ServiceHandlers.Enumerations;

using Meldanix.Types;
using Meldanix.Public;
using System.Web.UI;



namespace Meldanix.Controls.Web.ActiveSelect.DocumentTypeSelector

{

    /// <summary>

    /// Represents input that defines the group ID of the document type group.

    /// </summary>

    public class DocumentTypeGroupID

    {

        #region Fields



        /// <summary>

        /// System Document Type Id

        /// <remarks>

        /// Value is -1 if the id represents all groups.

        /// Value is 0 if the id represents no group.

        /// Value is greater than 0 if the id represents a specific document type group id.

        /// </remarks>

        /// </summary>

        private Int64 m_id = 0;



        #endregion Fields



        #region Constructors



        /// <summary>

        /// Initializes a new instance of the <see cref="DocumentTypeGroupID"/> class.

        /// </summary>

        /// <param name="id">The id.</param>

        private DocumentTypeGroupID(Int64 id)

        {

            // The constructor is private, so instances come only from the implicit conversion
            // (which checks the range) or from All and None.
            m_id = id;

        }





        #endregion Constructors



        #region Public Methods



        /// <summary>

        /// Returns a value that indicates whether this instance is equal to a specified object.

        /// </summary>

        /// <param name="obj">An object that is to be compared to this instance.</param>

        /// <returns>

        /// true if obj is a DocumentTypeGroupID and is equal to this instance; otherwise, false.

        /// </returns>

        public override bool Equals(object obj)

        {

            // The cast gives null for other types, so comparing to a non-DocumentTypeGroupID is
            // false.
            DocumentTypeGroupID other = obj as DocumentTypeGroupID;

            // This uses the overloaded ==, which compares the ids, not the references.
            return other != null && other == this;

        }



        /// <summary>

        /// Implicitly converts a <see cref="Int64"/> to a <see cref="DocumentTypeGroupID"/>.

        /// </summary>

        /// <param name="id">The id.</param>

        public static implicit operator DocumentTypeGroupID(Int64 id)

        {

            // Only -1 (all), 0 (none) and positive group ids are valid; for example, -2 throws.
            if (id < -1)

            {

                throw new ArgumentOutOfRangeException("id", id, "must be >= -1.");

            }



            return new DocumentTypeGroupID(id);

        }



        /// <summary>

        /// Returns the hash code for this instance.

        /// </summary>

        /// <returns>

        /// A 32-bit signed integer that is the hash code for this instance.

        /// </returns>

        public override int GetHashCode()

        {

            return m_id.GetHashCode();

        }



        /// <summary>

        /// Returns a <see cref="string" /> that represents this instance.

        /// </summary>

        /// <returns>

        /// A <see cref="string" /> that represents this instance.

        /// </returns>

        public override string ToString()

        {

            return m_id.ToString();

        }



        /// <summary>

        /// Implicitly converts a <see cref="DocumentTypeGroupID"/> to a <see cref="Int64"/>.

        /// </summary>

        /// <param name="id">The id.</param>

        public static implicit operator Int64(DocumentTypeGroupID id)

        {

            // A null group id converts to 0, which means the same as None.
            Int64 result = 0;



            if (id != null)

                result = id.m_id;



            return result;

        }





        /// <summary>

        /// Implements the operator ==.

        /// </summary>

        /// <param name="id">The id.</param>

        /// <param name="id2">The id2.</param>

        /// <returns>The result of the operator.</returns>

        public static bool operator ==(DocumentTypeGroupID id, DocumentTypeGroupID id2)

        {

            // Nulls become Int64.MinValue, so null == null is true and null never equals a real
            // id.
            return GetRealID(id) == GetRealID(id2);

        }





        /// <summary>

        /// Implements the operator !=.

        /// </summary>

        /// <param name="id">The id.</param>

        /// <param name="id2">The id2.</param>

        /// <returns>The result of the operator.</returns>

        public static bool operator !=(DocumentTypeGroupID id, DocumentTypeGroupID id2)

        {

            return !(id == id2);

        }





        /// <summary>

        /// Gets the id for all groups.

        /// </summary>

        public static DocumentTypeGroupID All

        {

            get

            {

                // A new instance is returned on every read; compare with == or Equals, not by
                // reference.
                return new DocumentTypeGroupID(-1);

            }

        }

        

        /// <summary>

        /// Gets the id that represents no group.

        /// </summary>

        public static DocumentTypeGroupID None

        {

            get

            {

                return new DocumentTypeGroupID(0);

            }

        }

        #endregion Public Methods



        #region Private Helpers



        /// <summary>

        /// Gets the real id.

        /// </summary>

        /// <param name="id">The id.</param>

        private static Int64 GetRealID(DocumentTypeGroupID id)

        {

            // Cast to object so that the null check below does not call the overloaded != and
            // recurse forever.
            object o = id;

            // A sentinel no valid id can take, because the conversion rejects anything below -1.
            Int64 realId = Int64.MinValue;



            if (o != null)

            {

                realId = id.m_id;

            }

            return realId;

        }

        #endregion Private Helpers

    }



    /// <summary>

    /// Represents a select that contains active document type items.

    /// </summary>

    public class DocumentTypeSelector : OnBaseActiveSelect

    {

        /// <summary>
        /// Fallback row count used when the configured value is missing, not numeric, or zero or
        /// less.
        /// </summary>
        private static Int64 DEFAULT_ROW_COUNT = 6;



        #region Fields



        /// <summary>

        /// The GroupID.

        /// </summary>

        DocumentTypeGroupID m_groupID = null;



        #endregion Fields

        #region Constructors



        /// <summary>

        /// Initializes a new instance of the <see cref="DocumentTypeSelector"/> class.

        /// </summary>

        public DocumentTypeSelector()

        {

            // Defaults to all groups; setting GroupID also marks items dirty.
            GroupID = DocumentTypeGroupID.All;

            ItemsDirty = true;



            this.Width = "100%";



            // Server endpoint the client script calls for data.
            ProviderPage = "/api/DocumentTypeSelector";



            // Use WebClientConfig to get the "NumDisplayedDocumentTypes" setting; if not a number, default is 6

            Int64 num = 0;

            // On a failed parse, num is 0, so the default below applies.
            Int64.TryParse(WebClientConfig.Instance["NumDisplayedDocumentTypes"], out num);

            // For example, "10" gives 10 rows, and "0", "-3" or "abc" give 6.
            RowCount = (num > 0) ? num : DEFAULT_ROW_COUNT;

        }



        #endregion Constructors



        #region Properties



        /// <summary>

        /// The searchable document type group id for which to find document types.

        /// If the group id is zero, no results will be returned.

        /// </summary>

        public DocumentTypeGroupID GroupID

        {

            get { return m_groupID; }

            set

            {

                // Uses the overloaded !=, so assigning an equal id leaves the items alone.
                if (m_groupID != value)

                {

                    m_groupID = value;

                    this.ItemsDirty = true;

                }

            }

        }



        #endregion Properties



        #region Private Helpers



        /// <summary>

        /// Renders the factory parameters after rendering the super class's parameters.

        /// </summary>

        /// <param name="writer">The writer.</param>

        private void RenderFactoryParameters(HtmlTextWriter writer)
        {

            // Appends the group id to the factory arguments; a null GroupID writes an empty
            // argument, giving ", ".
            writer.Write(string.Format(", {0}", this.GroupID));

        }

        #endregion Private Helpers

        #region Overrides



        /// <summary>

        /// Raises the <see cref="System.Web.UI.Control.Init" /> event.

        /// </summary>

        /// <param name="e">An <see cref="EventArgs" /> object that contains the event data.</param>

        protected override void OnInit(EventArgs e)

        {

            // The handler is added before base.OnInit runs.
            Load += new EventHandler(this.DocumentTypeSelector_Load);

            base.OnInit(e);

        }



        protected override void AddItems()
        {

            // Items are rebuilt for the current group on each pass while they are dirty.
            SetItems(GroupID);

            base.AddItems();

        }



        /// <summary>

        /// Adds the types.

        /// </summary>

        /// <param name="types">The types.</param>

        protected virtual void AddTypes(ElementList types)
        {

            // Each item carries the type name as both its text and its second argument, along with
            // the ID.
            foreach (Element doc in types)
            {

                String name = Convert.ToString(doc["Name"]);

                String id = Convert.ToString(doc["ID"]);

                // A missing field is converted to an empty string and still added as an attribute.
                String unrestrictedQueryWarning = Convert.ToString(doc["UnrestrictedQueryWarning"]);



                // The name is passed twice.
                ActiveSelectItem item = new ActiveSelectItem(name, name, id);

                item.Attributes.Add("unrestrictedQueryWarning", unrestrictedQueryWarning);



                this.Add(item);

            }

        }



        /// <summary>

        /// Handle the load event of the DocumentTypeSelector control.

        /// </summary>

        /// <param name="sender">The source of the event.</param>

        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>

        protected virtual void DocumentTypeSelector_Load(object sender, EventArgs e)

        {

            // The group id is passed to the client factory through RenderFactoryParameters.
            RegisterClientFactory("/Scripts/DocumentTypeSelector.js", "__documentTypeSelector.create", RenderFactoryParameters);

        }



        /// <summary>

        /// Gets the types.

        /// </summary>

        /// <param name="id">The id.</param>

        /// <returns>An ElementList of types.</returns>

        protected virtual ElementList GetTypes(DocumentTypeGroupID id)
        {

            // Get the document types for the document type group id



            IRequest request =
                MeldanixControl.Soa.CreateRequest(
                    "OnBase\\Client",

                    "Retrieve\\GetDocumentTypes",

                    Convert.ToString(Context.Session["sessionId"]));

            // A null group is sent as 0, which the GroupID property notes returns no results.
            request.AddParameter("documentTypeGroupId", Convert.ToInt64(id));

            // Only document types are requested.
            request.AddParameter("mode", DocumentTypeListMode.TypesOnly);



            IResponse response = MeldanixControl.Soa.ExecuteRequest(request);

            ElementList results = new ElementList();



            results.ReadXml(response.Parameters.Values["documentTypes"]);



            return results;

        }



        /// <summary>

        /// Sets the items.

        /// </summary>

        /// <param name="id">The id.</param>

        protected virtual void SetItems(DocumentTypeGroupID id)
        {

            ElementList types = GetTypes(id);



            // Nothing is added for an empty result, and the base AddItems still runs.
            if (types.Count > 0)

            {

                AddTypes(types);

            }

        }



        #endregion Overrides

    }

}
