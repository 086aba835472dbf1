#region Using Directives

using System;

#endregion

namespace Meldanix.SAPIntegration.BIC
{
    /// <summary>
    /// One condition of a configurable query: element path, comparison value, operator, and
    /// connector to the previous condition.
    /// </summary>
    public class XPathQueryElement
	{
		bool _dirty = false;
		public event EventHandler OnConfigChanged;

		private string _nodeElementPath = "";
		private string _compareValue = "";
		/// <summary>
		/// The operator defaults to "=", while the other three strings default to empty rather than
		/// null.
		/// </summary>
		private string _Op = "=";                   // Default Value(s) should match element(s)
		private string _Con = "";

	    public XPathQueryElement() { }

		/// <summary>
		/// Creates a query element from its parts
		/// </summary>
		/// <param name="NodeElementPath">The XML Path to the element</param>
		/// <param name="compareValue">The value the element is compared against</param>
		/// <param name="Op">The Operation on the two values</param>
		/// <param name="Connector">The Logical Operation between this element and the previous element</param>
		/// <remarks>
		/// <para>Example 1: new XPathQueryElement(@"MSG/IDOC/E1EDK14[@QUALF=""MDM""]/ORGID","20020", "=", "and")</para>
		/// <para>would get the 'children' of the E1EDK14 element with the qualifier attribute of MDM</para>
		/// </remarks>
		public XPathQueryElement(string NodeElementPath, string compareValue, string Op, string Connector)
		{
			// The constructor assigns fields directly, so it neither sets Dirty nor raises
			// OnConfigChanged.
			_nodeElementPath = NodeElementPath;
            _compareValue = compareValue;
			_Op = Op;
			_Con = Connector;
		}

		public string NodePath
		{
			get { return _nodeElementPath; }
			set 
            { 
                string oldValue = _nodeElementPath;
	            // The value is stored before comparing, so a listener sees the new value.
	            _nodeElementPath = value;

	            // string.Compare is ordinal-insensitive to nothing here: it is culture-sensitive
	            // and case-sensitive, and it treats null as less than any string, so assigning an
	            // equal value raises no event.
	            if(string.Compare(oldValue, value) != 0)
	            {
	                Dirty = true;
	                fireConfigChanged();
	            }
            }
		}
		public string CompareValue
		{
			get { return _compareValue; }
			set
            { 
                string oldValue = _compareValue;
                _compareValue = value;

                if(string.Compare(oldValue, value) != 0)
                {
                    Dirty = true;
                    fireConfigChanged();
                }     
            }
		}
		public string Operation
		{
			get { return _Op;  }
			set
            { 
                string oldValue = _Op;
                _Op = value;

                if(string.Compare(oldValue, value) != 0)
                {
                    Dirty = true;
                    fireConfigChanged();
                }
            }
		}
		
		public string Connector
		{
			get { return _Con; }
			set 
            { 
                string oldValue = _Con;
                _Con = value;

                if(string.Compare(oldValue, value) != 0)
                {
                    Dirty = true;
                    fireConfigChanged();
                }
            }
		}

		/// <summary>
		/// Only real changes set this to true; nothing in this class clears it, so callers reset it
		/// after saving.
		/// </summary>
		public bool Dirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}

		// Fire a modified event
		public  void fireConfigChanged()
		{
			if (OnConfigChanged != null)
			{
				// Listeners receive null instead of EventArgs.Empty.
				OnConfigChanged(this, null);
	   		}
		}
	}
}
