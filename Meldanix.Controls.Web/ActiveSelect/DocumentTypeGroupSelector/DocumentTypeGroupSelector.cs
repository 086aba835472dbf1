using System;

using System.Collections;



using Meldanix.Applications.Web;

using Meldanix.Common;

using Meldanix.Core.ServiceHandlers.Enumerations;

using Meldanix.Types;

using Meldanix.Types.Emit;
using Meldanix.Public;



namespace Meldanix.Controls.Web.ActiveSelect.DocumentTypeGroupSelector

{

    /// <summary>

    /// A selector that displays all of the available DocumentTypeGroups to the user

    /// </summary>

    public class DocumentTypeGroupSelector : OnBaseActiveSelect

    {

        #region Fields

        /// <summary>

        /// Used to store the values of the queryWarning enum as a string attribute.

        /// </summary>

        private static Hashtable QueryWarnings = null;



        /// <summary>

        /// The include none

        /// </summary>

        private bool m_includeNone = false;

        #endregion Fields



        #region Constructors



        /// <summary>

        /// Initializes a new instance of the <see cref="DocumentTypeGroupSelector"/> class.

        /// </summary>

        public DocumentTypeGroupSelector()

        {

            // One visible row, shown as a combobox for assistive technology.
            ItemsDirty = true;

            RowCount = 1;

            this.Width = "100%";

            Attributes.Add("role", "combobox");

        }



        /// <summary>
        /// Maps the server's QueryWarningLevel to the name carried in each item's queryWarning
        /// attribute.
        /// </summary>
        static DocumentTypeGroupSelector()

        {

            // Keys are boxed ints, so lookups must use an int; a long key would not match.
            QueryWarnings = new Hashtable();

            QueryWarnings.Add(0, "noWarning");

            QueryWarnings.Add(1, "runQueryWithWarningEitherDateOrKeywordRequired");

            QueryWarnings.Add(2, "runQueryWithWarningDateRequired");

            QueryWarnings.Add(3, "runQueryWithWarningKeywordRequired");

            QueryWarnings.Add(4, "runQueryWithWarningBothDateAndKeywordRequired");

            QueryWarnings.Add(5, "cancelQueryWithWarningEitherDateOrKeywordRequired");

            QueryWarnings.Add(6, "cancelQueryWithWarningDateRequired");

            QueryWarnings.Add(7, "cancelQueryWithWarningKeywordRequired");

            QueryWarnings.Add(8, "cancelQueryWithWarningBothDateAndKeywordRequired");

        }

        #endregion Constructors



        #region Properties



        /// <summary>

        /// Gets or sets a value indicating whether [include none].

        /// </summary>

        /// <value><c>true</c> if [include none]; otherwise, <c>false</c>.</value>

        public virtual bool IncludeNone

        {

            get { return m_includeNone; }

            set

            {

                // Rebuilds only when the value changes.
                if (m_includeNone != value)

                {

                    m_includeNone = value;

                    ItemsDirty = true;

                }

            }

        }



        #endregion Properties



        #region Overrides



        /// <summary>

        /// Adds the items.

        /// </summary>

        protected override void AddItems()
        {

            // The group list is fetched on every AddItems call and is not cached.
            IRequest request =
                MeldanixControl.Soa.CreateRequest(
                    "OnBase\\Client",

                    "Retrieve\\GetDocumentTypeGroups",

                    Convert.ToString(Context.Session["sessionId"]));

            IResponse response = MeldanixControl.Soa.ExecuteRequest(request);

            ElementList results = new ElementList();



            results.ReadXml(response.Parameters.Values["documentTypeGroups"]);



            if (IncludeNone)

            {

                // "None" (0) comes before "All" (-1) when it is included.
                AddItem(MeldanixControl.Localize("STR_RC_NONE"), 0, false, 0);

            }



            // Ensure our ALL and NONE options always exist

            AddItem(MeldanixControl.Localize("STR_RC_ALL"), -1, false, 0);



            // Server groups follow, in the order the server returned them.
            foreach (Element doc in results)

            {

                string name = Convert.ToString(doc["Name"]);

                long id = Convert.ToInt64(doc["ID"]);

                bool groupSearch = Convert.ToBoolean(doc["GroupSearch"]);

                // A level outside 0–8 finds no entry, so the queryWarning attribute gets null.
                int warningLevel = OnBaseUtility.ConvertToInt32(doc["QueryWarningLevel"]);



                AddItem(name, id, groupSearch, warningLevel);

            }



            base.AddItems();

        }



        /// <summary>

        /// Adds an item to the Item list.

        /// </summary>

        /// <param name="name">Name of the element to be added</param>

        /// <param name="id">ID representing the element</param>

        /// <param name="groupSearch">Group Search to be set</param>

        /// <param name="warningLevel">The warning level of the item</param>

        private void AddItem(string name, long id, bool groupSearch, int warningLevel)
        {

            ActiveSelectItem result = new ActiveSelectItem(name, id.ToString());

            result.Attributes.Add("groupSearch", groupSearch.ToString());



            // The entries for None and All use level 0, which maps to "noWarning".
            result.Attributes.Add("queryWarning", QueryWarnings[warningLevel] as string);



            Add(result);

        }



        #endregion Overrides

    }

}
