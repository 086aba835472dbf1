/*
 * Holds an ordered list of rules beside a pswdpolicy data object; the rules can be read whole or
 * filtered by type.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
	public class Policy : DataObjectContainer<pswdpolicy>
	{
		protected List<Rule> _rules = new List<Rule>();

		public List<T> GetFilteredRules<T>() where T : Rule
		{
			List<T> filteredrules = new List<T>();
			foreach (Rule rule in _rules)
			{
				// The is test includes subclasses, so filtering by an abstract kind such as
				// ExistingLockoutRule returns all of its rules.
				if (rule is T)
				{
					filteredrules.Add(rule as T);
				}
			}
			return filteredrules;
		}

		public List<Rule> Rules
		{
			get
			{
				return _rules;
			}
		}

		public void AddRule(Rule rule)
		{
			_rules.Add(rule);
		}

		public void RemoveRule<T>() where T : Rule
		{
			_rules.RemoveAll(delegate(Rule r)
			{
				// The type must match exactly: passing a base type removes nothing, and subclasses
				// of T are kept.
				return r.GetType() == typeof(T);
			});
		}

		public Policy()
		{
		}
	}
}
