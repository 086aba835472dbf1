/*
 * Wraps an rmmobilecomponentprop data object that stores one string value for a mobile component,
 * together with flags and an operation id. Its columns are exposed as typed properties that read
 * and write the wrapped object directly. Both constructors take an application provider, which the
 * second one passes through to the first to be stored in a field.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Mobile
{
	public class MobileComponentProp : BasicDataObjectContainer<rmmobilecomponentprop>, IMobileComponentProp
	{
		private readonly IApplicationProvider _applicationProvider;

		public MobileComponentProp(string dataSourceName, rmmobilecomponentprop componentProperty, IApplicationProvider applicationProvider) : base(componentProperty)
		{
			this.DataSourceName = dataSourceName;
			_applicationProvider = applicationProvider;
		}

		/// <summary>
		/// Creates a fresh data object through the first constructor, then sets the property kind,
		/// value, flags, component id and operation id. ID keeps the default.
		/// </summary>
		public MobileComponentProp(
			string dataSourceName,
			MobileComponentProperty property,
			string value,
			long flags,
			long componentId,
			long operationId,
			IApplicationProvider applicationProvider
		) : this(dataSourceName, new rmmobilecomponentprop(), applicationProvider)
		{
			this.ComponentProperty = property;
			this.Value = value;
			this.Flags = flags;
			this.RmMobileComponentId = componentId;
			this.RmOperationId = operationId;
		}

		public string DataSourceName { get; private set; }

		public long ID
		{
			get { return this.DataObject.mobilecomppropid; }
			set { this.DataObject.mobilecomppropid = value; }
		}

		public MobileComponentProperty ComponentProperty
		{
			// The column is stored as a long. It is narrowed to int for the enum cast on reads and
			// widened back to long on writes.
			get { return (MobileComponentProperty)(int)this.DataObject.componentproperty; }
			set { this.DataObject.componentproperty = (long)value; }
		}

		public string Value
		{
			get { return this.DataObject.value; }
			set { this.DataObject.value = value; }
		}

		public long Flags
		{
			get { return this.DataObject.flags; }
			set { this.DataObject.flags = value; }
		}

		public long RmMobileComponentId
		{
			get { return this.DataObject.mobilecomponentid; }
			set { this.DataObject.mobilecomponentid = value; }
		}

		public long RmOperationId
		{
			get { return this.DataObject.rmoperationid; }
			set { this.DataObject.rmoperationid = value; }
		}
	}
}
