using System.Collections.Generic;



using Meldanix.Applications.Web;



namespace Meldanix.Controls.Web.ActiveSelect.DropDownSelector

{
    /// <summary>

    /// A select list control that displays its options as a drop down.

    /// </summary>

    /// <seealso cref="Meldanix.Controls.Web.ActiveSelect.OnBaseActiveSelect" />

    public class DropDownSelector : OnBaseActiveSelect

    {

        #region Fields



        /// <summary>

        /// The label value dictionary

        /// </summary>

        private Dictionary<long, string> _labelValueDictionary;



        /// <summary>

        /// The include none

        /// </summary>

        private bool _includeNone = false;



        /// <summary>

        /// The first element text

        /// </summary>

        private string _firstElementText = string.Empty;



        #endregion Fields



        /// <summary>

        /// Initializes a new instance of the <see cref="DropDownSelector"/> class.

        /// </summary>

        public DropDownSelector()

        {

            // Marks items dirty so that they are built on first render.
            ItemsDirty = true;

            // One visible row, which makes the list show as a drop-down.
            RowCount = 1;

            this.Width = "100%";

            Attributes.Add("role", "combobox");

        }



        /// <summary>

        /// Gets or sets a value indicating whether [include none].

        /// </summary>

        /// <value><c>true</c> if [include none]; otherwise, <c>false</c>.</value>

        public virtual bool IncludeNone

        {

            get { return _includeNone; }

            set

            {

                // Marks items dirty only on a real change, to avoid rebuilding when the value is
                // unchanged.
                if (_includeNone != value)

                {

                    _includeNone = value;

                    ItemsDirty = true;

                }

            }

        }



        /// <summary>

        /// Gets or sets the label value dictionary.

        /// </summary>

        /// <value>The label value dictionary.</value>

        public Dictionary<long, string> LabelValueDictionary

        {

            get

            {

                // Created on first read, so callers can add entries without assigning a dictionary
                // first.
                if (_labelValueDictionary == null)

                {

                    _labelValueDictionary = new Dictionary<long, string>();

                }



                return _labelValueDictionary;

            }

            // Assigning null is allowed; the next read replaces it with an empty dictionary.
            set { _labelValueDictionary = value; }

        }



        /// <summary>

        /// Adds the items.

        /// </summary>

        protected override void AddItems()

        {

            // The localized "None" entry always uses value 0 and comes first; a dictionary key of
            // 0 would add a second item with the same value.
            if (IncludeNone)

            {

                this.AddItem(MeldanixControl.Localize("STR_RC_NONE"), 0);

            }



            // Items follow the dictionary's enumeration order, which is not sorted.
            foreach (long i in LabelValueDictionary.Keys)

            {

                string name = LabelValueDictionary[i];

                this.AddItem(name, i);

            }



            base.AddItems();

        }



        /// <summary>

        /// Adds an item to the Item list.

        /// </summary>

        /// <param name="name">Name of the element to be added</param>

        /// <param name="id">ID representing the element</param>

        private void AddItem(string name, long id)

        {

            // The long ID is stored as its decimal string form, for example 42 becomes "42".
            ActiveSelectItem item = new ActiveSelectItem(name, id.ToString());

            Add(item);

        }



    }

}
