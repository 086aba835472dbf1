namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// A combo box option whose value is of type T; the combo box shows its Name.
    /// </summary>
    public abstract class ComboBoxOption<T> : ComboBoxOptionBase
    {
        public string Name { get; set; }

        public T Value { get; set; }

        protected override string ValueText
        {
            get { return Value == null ? null : Value.ToString(); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
