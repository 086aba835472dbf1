/*
 * Keeps an ordered list of XPath query elements; each add, remove, move, replace or clear sets
 * Dirty and raises OnConfigChanged with null event args.
 */
using System;
using System.Collections;

namespace Meldanix.SAPIntegration.BIC
{
	public class XPathQueryConfig
	{
		private bool _dirty;
		public event EventHandler OnConfigChanged;

		private ArrayList _queryElements = new ArrayList();

		public XPathQueryConfig()
		{

		}

		#region properties
		public ArrayList QueryElements
		{
			get{ return _queryElements;}
		}

		public bool Dirty
		{
			get{ return _dirty;}
			set{ _dirty = value;}
		}
		#endregion

		#region public methods
		public void AddQueryElement(XPathQueryElement queryElement)
		{
			_queryElements.Add(queryElement);
			Dirty = true;
			fireConfigChanged();
		}

		public void RemoveElement(object Element)
		{
			_queryElements.Remove(Element);
			Dirty = true;
			fireConfigChanged();
		}

		/// <summary>
		/// Moves only when the destination lies inside the list, so moving the first element up or
		/// the last down is ignored; index 2 of 3 moved down gives destination 3 and nothing
		/// changes.
		/// </summary>
		public void MoveElement(int currentIndex, bool up)
		{
			int mod = (up ? -1 : 1);
			int destinationIndex = currentIndex + mod;
			if(destinationIndex >= 0 && destinationIndex < _queryElements.Count)
			{
				XPathQueryElement currentElement = (XPathQueryElement)_queryElements[currentIndex];
				_queryElements.Remove(currentElement);
				_queryElements.Insert(destinationIndex, currentElement);
				Dirty = true;
				fireConfigChanged();
			}
		}

		/// <summary>
		/// Places the replacement at the old element's position, so replacing B in [A,B,C] yields
		/// [A,B',C].
		/// </summary>
		public void UpdateElement(XPathQueryElement oldElement, XPathQueryElement modifiedElement)
		{
			int index = _queryElements.IndexOf(oldElement);
			_queryElements.Remove(oldElement);
			_queryElements.Insert(index, modifiedElement);
			Dirty = true;
			fireConfigChanged();
		}

		public void ClearElements()
		{
			_queryElements.Clear();
			Dirty = true;
			fireConfigChanged();
		}

		public void fireConfigChanged()
		{
			if(OnConfigChanged != null)
			{
				OnConfigChanged(this, null);
			}
		}
		

		#endregion
	}
}
