using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Authentication.Configuration.Polymorphic
{
	/// <summary>
	///   Wraps an enumerator with generics
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class GenericEnumeratorWrapper<T> : IEnumerator<T>
	{
		private IEnumerator wrappedEnumerator;

		/// <summary>
		///   Initializes a new instance of the <see cref="GenericEnumeratorWrapper{T}" /> class.
		/// </summary>
		/// <param name="wrappedEnumerator">The wrapped enumerator.</param>
		public GenericEnumeratorWrapper(IEnumerator wrappedEnumerator)
		{
			this.wrappedEnumerator = wrappedEnumerator;
		}

		/// <summary>
		/// Each item is cast to T, so an item of another type throws InvalidCastException here.
		/// </summary>
		T IEnumerator<T>.Current => (T)wrappedEnumerator.Current;

		void IDisposable.Dispose()
		{
			// Dispose only drops the reference, and the enumerator cannot be used afterwards.
			wrappedEnumerator = null;
		}

		object IEnumerator.Current => wrappedEnumerator.Current;

		bool IEnumerator.MoveNext()
		{
			return wrappedEnumerator.MoveNext();
		}

		void IEnumerator.Reset()
		{
			wrappedEnumerator.Reset();
		}
	}
}
