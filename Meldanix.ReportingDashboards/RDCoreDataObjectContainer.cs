using System;
using Meldanix.Common;
using Meldanix.Types;
using FenteLor;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Public;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards
{
	/// <summary>
	/// <para>Used for implementing properties for dataobjects instances that are wrapped into implementation objects.</para>
	/// <para>To implement a wrapper:</para>
	/// <list type="bullet">
	///	  <item>
	///		<term>Default constructor.</term>
	///		<description>An explicit default constructor may be defined if the type is inheritable and/or there
	/// should be constructor logic (such as setting other protoDataObject property values that cannot be set
	/// when the value is null. Any parameterless constructor should delegate to the dataObject
	/// constructor.</description>
	///    </item>
	///    <item>
	///     <term>Protected dataObject constructor</term>
	///     <description>Define a protected constructor which accepts a protoDataObject. This constructor should
	/// call the base constructor (this one).</description>
	///    </item>
	///    <item>
	///     <term>Setters/getters.</term>
	///     <description>Getters and setters calling base class dataObject and custom setters/getters.</description>
	///    </item>
	/// </list>
	/// </summary>
	/// <typeparam name="Tdataobject">The wrapped data object type.</typeparam>
	public class RDCoreDataObjectContainer<Tdataobject> where Tdataobject : class
	{
		/// <summary>
		/// Readonly: every wrapped property reads and writes this one instance, so changes made
		/// through the wrapper land directly on the data object.
		/// </summary>
		protected readonly Tdataobject dataObject;

		/// <summary>
		/// All-argument constructor
		/// </summary>
		/// <param name="dataObjectIn">a valid dataobject instance</param>
		/// <exception cref="ArgumentNullException">dataObjectIn is null</exception>
		public RDCoreDataObjectContainer(Tdataobject dataObjectIn)
		{
			// Wrapper properties dereference dataObject without null checks, so a null here would
			// only fail later on first property access.
			Guard.VerifyArgumentNotNull(dataObjectIn);
			dataObject = dataObjectIn;
		}
	}
}
