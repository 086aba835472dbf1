namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// Functional type mirroring the Maybe type of Haskell for if a
	/// value is of the "none" value by providing a default value.
	/// </summary>
	/// <typeparam name="T">The type within the functional data type</typeparam>
	public abstract class Maybe<T> { }

	/// <summary>
	/// Empty functional type that can bind undefined parameters to void functions.
	/// </summary>
	/// <typeparam name="T">The type found within the functional data type Just.</typeparam>
	public class Nothing<T> : Maybe<T>
	{
		/// <summary>
		/// Returns a string representation of the type.
		/// </summary>
		public override string ToString() => "Nothing";
	}

	/// <summary>
	/// Functional type that can bind values to void functions.
	/// </summary>
	public class Just<T> : Maybe<T>
	{
		/// <summary>
		/// The instance to provide the functional type.
		/// </summary>
		public T Value { get; private set; }

		/// <summary>
		/// Creates a Just instance wrapping the specified value.
		/// </summary>
		public Just(T value)
		{
			// The value is stored as given and can be null, in which case ToString throws.
			Value = value;
		}
		/// <summary>
		/// Returns the string representation of the class value.
		/// </summary>
		public override string ToString() => Value.ToString();
	}
}
