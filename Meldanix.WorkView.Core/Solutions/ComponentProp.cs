/*
 * Exposes one stored component property record, where each property reads or writes a field of the
 * wrapped rmcomponentprop object. The property kind is converted between the ComponentProperty
 * enum and an int. Value is the only setter with a rule: it rejects strings longer than
 * MaxValueLength.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    internal class ComponentProp : BasicDataObjectContainer<FenteLor.rmcomponentprop>, Meldanix.WorkView.Solutions.IComponentProp
    {        
        public ComponentProp(string dataSourceName, FenteLor.rmcomponentprop dataObject)
			:base(dataObject)
        {
            this.DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Starts from a new, empty data object, so every field begins at its default until it is
        /// set.
        /// </summary>
        public ComponentProp(string dataSourceName)
            : this(dataSourceName, new FenteLor.rmcomponentprop())
        {
        }

		public string DataSourceName { get; private set; }
		
        public long ID 
        {
            get
            {
                return this.DataObject.rmcomponentpropid;
            }
            set
            {    
                this.DataObject.rmcomponentpropid = value;
            }
        }

        public long ComponentID 
        {
            get
            {
                return this.DataObject.rmcomponentid;
            }
            set
            {    
                this.DataObject.rmcomponentid = value;
            }
        }

        /// <summary>
        /// The stored int is cast to the enum without checking that it names a defined member.
        /// </summary>
        public Meldanix.WorkView.ComponentProperty ComponentPropertyType 
        {
            get
            {
                return (Meldanix.WorkView.ComponentProperty)this.DataObject.rmcomponentproperty;
            }
            set
            {    
                this.DataObject.rmcomponentproperty = (int)value;
            }
        }

        public string Value 
        {
            get
            {
                return this.DataObject.value;
            }
            set
            {
                // Null and empty strings are always accepted. A length of exactly 255 passes, and
                // 256 throws before the stored value is changed.
                if (Meldanix.StringUtils.IsNotNullOrEmpty(value) && value.Length > MaxValueLength)
                {
                    throw new System.Exception($"Component Property Values cannot exceed {MaxValueLength}");
                }
                this.DataObject.value = value;
            }
        }

        public long OperationID 
        {
            get
            {
                return this.DataObject.rmoperationid;
            }
            set
            {    
                this.DataObject.rmoperationid = value;
            }
        }

        public long Flags 
        {
            get
            {
                return this.DataObject.flags;
            }
            set
            {    
                this.DataObject.flags = value;
            }
        }

        /// <summary>
        /// This is a public static field that is not read-only, so changing it changes the limit
        /// for every instance.
        /// </summary>
        public static int MaxValueLength = 255;
    }
}
