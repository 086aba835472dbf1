using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Any classes implementing this interface should use the OnPropertyChanged method call inside their property setter's to notify any subscribers.</para>
    /// <remarks>If you provide your class with a default constructor it should attempt to initialize property values using the protected constructor.</remarks>
    /// <remarks>This interface is implemented by associating it with an implementation which will be retrieved via the Casting Context.</remarks>
    /// </summary>
    public interface INotifyPropertyChangedBase : INotifyPropertyChanged
    {
		/// <summary>
		/// Called by instance's property setter to notify any listeners on INotifyPropertyChanged.PropertyChanged that a property value has changed.
		/// </summary>
		/// <param name="propertyName">(Optional) None if not set.</param>
		void OnPropertyChanged([CallerMemberName] string propertyName = null);
    }
}
