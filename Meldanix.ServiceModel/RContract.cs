using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Provides Design-by-Contract features.
	/// </summary>
	public static class RContract
	{
		/// <summary>
		/// This is very useful to guide the compiler when a parameter is nullable, but an exception
		/// will be thrown if null (RE: <see cref="RequiresNotNull{T}(T, string)"/>).
		/// </summary>
		[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
		public sealed class ValidatedNotNullAttribute : Attribute { }


		/// <summary>
		/// Asserts the runtime checking - caller needs to determine which exception is the most appropriate. 
		/// </summary>
		/// <typeparam name="TException">The type of exception to throw if the <paramref name="validation"/> fails.</typeparam>
		/// <param name="validation">The <see cref="bool" /> predicate to compile and invoke to determine the state.</param>
		/// <param name="extraMessage">extra message to be appended on the ensure message</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="validation"/> is null.</exception>
		/// <remarks>
		/// Requires that be an expression tree as the <paramref name="validation"/>
		/// parameter is meant to serve as automated documentation of whats checked
		/// </remarks>
		public static void Assert<TException>(Expression<Func<bool>> validation, string extraMessage = "")
			where TException : Exception, new()
		{
			RequiresNotNull(validation, nameof(validation));

			//use the expression for the method to allow for compile + invoke to be made when needed
			var expression = validation.ToString();
			if (!validation.Compile().Invoke())
			{
				// The text of the expression is included so that the message shows the exact
				// condition that failed.
				var detailedMessage = $"RContract.Assert({expression}) violated. {extraMessage ?? string.Empty}";
				throw CreateInstanceWithArgsIfPossible<TException>(detailedMessage);
			}
		}

		/// <summary>
		/// Creates the instance with args if the type of the exception has an available constructor for the given message.
		/// </summary>
		/// <typeparam name="T">The type to create an instance of.</typeparam>
		/// <param name="args">The arguments used to create the instance.</param>
		/// <returns>An instance of the type with the message as the first constructor parameter if there is one, otherwise an instance with a default message.</returns>
		private static T CreateInstanceWithArgsIfPossible<T>(params object[] args) where T : new()
		{
			try
			{
				// This tries a constructor that takes the message. If the exception type has none,
				// the default constructor is used and the message is lost.
				return (T)Activator.CreateInstance(typeof(T), args);
			}
			catch (MissingMethodException)
			{
				//if the instance doesn't have a constructor with one string argument, then create with defaults
				return Activator.CreateInstance<T>();
			}
		}

		/// <summary>
		/// Asserts that the specified value is not null (e.g. <c>RContract.RequiresNotNull(value, nameof(value));</c>).
		/// </summary>
		/// <remarks>This is useful for situations where a constructor is overloaded, and each
		/// specific usage has a hard-to-write string literal.</remarks>
		/// <exception cref="ArgumentNullException">The <paramref name="thing"/> was null.</exception>
		public static void RequiresNotNull<T>([ValidatedNotNull] T thing, string name)
		{
			// The name falls back to the type name when none is given.
			if (null == thing) throw new ArgumentNullException(name ?? typeof(T).Name);
		}

		/// <summary>
		/// Asserts that the specified string is not null or white space (e.g. <c>RContract.RequiresNotNullOrWhiteSpace(value, nameof(value));</c>).
		/// </summary>
		/// <remarks>This is useful for situations where a constructor is overloaded, and each
		/// specific usage has a hard-to-write string literal.</remarks>
		public static void RequiresNotNullOrWhiteSpace([ValidatedNotNull] string value, string name)
		{
			RequiresNotNull(value, name);
			// This call also rejects an empty string, because IsNullOrWhiteSpace treats empty as
			// blank.
			if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException(name + " cannot be white space", name);
		}
	}
}
