/*
 * Keeps a list of elements tagged with a collection type and serializes it for LightElement items.
 * A top-level list writes a "<type>Collection" wrapper around its items and, when read, takes the
 * type back from that wrapper's name. A list flagged IsChild writes only its items, because its
 * parent has already opened the wrapper. Adding to a top-level list renames LightElement items to
 * the collection type, and reading builds one LightElement per child element.
 */
using Meldanix.Types;
using Meldanix.Public;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Compability code")]
	public class LightElementList : ServiceObjectList, ICompatibleElementList, ISupportCustomXmlFormat, ICloneable
	{
		private string _collectionType = string.Empty;
		private Session _session;
		private string _xmlName = string.Empty;

		[Obsolete("Do not use.")]
		public LightElementList() : base()
		{
		}

		public LightElementList(Session session) : base()
		{
			_session = session;
		}

		public LightElementList(Session session, string type) : base()
		{
			_session = session;
			_collectionType = type;
			_xmlName = type;
		}

		public string CollectionType
		{
			get { return _collectionType; }
			set { _collectionType = value; }
		}

		public new IElement this[int i]
		{
			get { return base.Items[i] as IElement; }
		}

		public int Add(Object o)
		{
			return this.Add((IElement)o);
		}

		public int Add(IElement val)
		{
			return this.Add(val, true);
		}

		/// <summary>
		/// When changeName is true and this is a top-level list with a non-empty CollectionType,
		/// the added element is renamed to that type; an element named X added to a Document list
		/// becomes Document. Child lists add without renaming. The null check fires only if
		/// CollectionType was set to null.
		/// </summary>
		public int Add(IElement val, bool changeName)
		{
			if(!this.IsChild) {
				if(_collectionType == null) {
					throw new Exception("CollectionType must be set before adding elements to the list.");
				}
				else {
					var le = val as LightElement;
					if(changeName && !this.IsChild && _collectionType.Length > 0) {
						le.Initialize(_session, _collectionType);
					}
					return base.Items.Add(val);
				}
			}
			return base.Items.Add(val);
		}

		/// <returns>An <see cref="IElementList"/> holding the matching elements; empty if no values match.</returns>
		public IElementList FindByProperty(string name, string val)
		{
			// The results are a new top-level list of the same type holding the same element
			// objects, not copies, and Add renames each match to that type. A missing property
			// converts to an empty string, so it matches an empty val.
			var results = new LightElementList(_session, this.CollectionType);

			foreach(LightElement e in this) {
				if(string.Compare(Convert.ToString(e.GetProperty(name)), val, true) == 0) {
					results.Add(e);
				}
			}

			return results;
		}

		protected override string XmlName
		{
			get
			{
				if(this.IsChild) return _xmlName;
				else return _collectionType + "Collection";
			}
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			_xmlName = context.Decontextualize(reader.LocalName);

			if(!this.IsChild) {
				if(!Meldanix.Public.Utility.CaseInsensitiveEndsWith(_xmlName, "COLLECTION")) {
					throw new Exception("Node is not a collection.");
				}
				else {
					// For example, "DocumentCollection" gives the collection type "Document"; a
					// top-level node whose name does not end in COLLECTION throws.
					int i = Meldanix.Public.Utility.CaseInsensitiveLastIndexOf(_xmlName, "COLLECTION");
					_collectionType = _xmlName.Substring(0, i);
				}
			}

			// Clearing here makes a read replace the list's contents rather than append to them.
			base.Items.Clear();
		}

		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if(reader.IsStartElement()) {
				LightElement le = new LightElement(_session);
				// Each child element becomes a LightElement named after the collection type before
				// it reads itself.
				le.Initialize(_session, _collectionType);
				((ServiceObject)le).ReadXml(reader, context);
				this.Add(le);
			}
		}

		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			if(!this.IsChild) {
				writer.WriteStartElement(context.Contextualize(_collectionType + "Collection"));
			}

			foreach(LightElement x in this) {
				((ServiceObject)x).WriteXml(writer, context);
			}

			if(!this.IsChild) {
				writer.WriteEndElement();
			}
		}

		public object Clone()
		{
			LightElementList newList = new LightElementList(_session);
			newList.IsChild = this.IsChild;
			newList._xmlName = _xmlName;
			newList._collectionType = _collectionType;

			// Items that implement ICloneable are cloned; all other items are shared by both
			// lists.
			newList._items = new ArrayList();
			foreach(object o in _items) {
				var cloneable = o as ICloneable;
				if(cloneable != null) {
					newList._items.Add(cloneable.Clone());
				}
				else {
					newList._items.Add(o);
				}
			}

			return newList;
		}

		public void Initialize(Session session, string name)
		{
			_session = session;
			_collectionType = name;
		}
	}
}
