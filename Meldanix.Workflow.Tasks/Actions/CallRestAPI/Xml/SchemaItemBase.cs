/*
 * Abstract base for XML-backed schema items: each wraps one XmlElement, keeps the parent item
 * given at construction, and raises PropertyChanged when a derived class calls OnPropertyChanged.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
	using System.Xml;
	using System.ComponentModel;

	public abstract class SchemaItemBase : ISchemaItemBase, INotifyPropertyChanged
	{
		private readonly SchemaItemBase _parent;
		protected readonly XmlElement _xmlElement;

		public SchemaItemBase( SchemaItemBase parent, XmlElement xmlElement )
		{
			_parent = parent;
			_xmlElement = xmlElement;
		}

		public ISchemaItemBase Parent
		{
			get { return _parent; }
		}

		internal XmlElement XmlElement
		{
			get { return _xmlElement; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			// With no subscribers the event field is null, so raising is skipped.
			if( PropertyChanged != null )
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
