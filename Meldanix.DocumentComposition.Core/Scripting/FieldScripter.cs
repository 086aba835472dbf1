/*
 * Wraps one composer placeholder so scripts can read and write its value, but only when the
 * placeholder holds a plain value.
 */
using System;
using System.Runtime.InteropServices;
using Meldanix.DocumentComposition.Scripting;

namespace Meldanix.DocumentComposition.Core.Scripting
{
	[ComVisible(true)]
	public class FieldScripter : IFieldScripter
	{
		private Composer.PlaceholderData _placeholder;

		public string Value
		{
			get
			{
				// Placeholders that do not hold a value read as an empty string and ignore writes.
				if (_placeholder.PlaceholderContents == Shared.PlaceholderContents.Value)
				{
					return _placeholder.Value as string;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				if (_placeholder.PlaceholderContents == Shared.PlaceholderContents.Value)
				{
					_placeholder.Value = value;
				}
			}
		}

		[Obsolete("The Render property has no effect.")]
		public bool Render
		{
			get;
			set;
		}

		internal FieldScripter(Composer.PlaceholderData placeholder)
		{
			this._placeholder = placeholder;
		}
	}
}
