using Meldanix.Applications.Web.SOA;
using System;
using System.Collections;
using System.Reflection;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess
{
	/// <summary>
	/// Handles calling methods on the client side.
	/// </summary>
	public class ClientSideMethodHandler
	{
		#region Member Fields

		private IClientSideMethodProvider m_provider;
		private string m_requestKey;

		#endregion Member Fields

		#region Private Methods

		/// <summary>
		/// Gets the method parameters from the form.
		/// </summary>
		/// <returns></returns>
		private object[] GetMethodParameters()
		{
			ArrayList parameters = new ArrayList();
			// Parameters are taken in form-key order and all of them are strings. The target
			// method's signature must list that many string parameters in that same order.
			foreach (string key in Provider.Request.Form.Keys)
			{
				parameters.Add(Provider.Request.Form[key]);
			}
			object[] results = new object[parameters.Count];
			parameters.CopyTo(results);
			return results;
		}

		#endregion Private Methods
		#region Constructors

		/// <summary>
		/// Initializes the handler.
		/// </summary>
		/// <param name="provider"></param>
		/// <param name="requestKey"></param>
		public ClientSideMethodHandler(IClientSideMethodProvider provider, string requestKey)
		{
			m_provider = provider;
			m_requestKey = requestKey;
		}

		#endregion Constructors
		#region Properties

		/// <summary>
		/// Gets the provider that will be handling this request.
		/// </summary>
		public IClientSideMethodProvider Provider
		{
			get { return m_provider; }
		}

		/// <summary>
		/// Gets the key that we should be using to determine what method is being requested.
		/// </summary>
		public string RequestKey
		{
			get { return m_requestKey; }
		}

		#endregion Properties
		#region Public Methods

		/// <summary>
		/// Handles the request.
		/// </summary>
		public bool Handle()
		{
			// When the key is absent the request is not handled and false is returned. When it is
			// present, true is returned even if no method matched.
			string method = this.Provider.Request.QueryString[this.RequestKey];
			
			try
			{
				if (method != null)
				{
					object[] parameters = GetMethodParameters();
					Type[] parameterTypes = new Type[parameters.Length];

					for (int i = 0; i < parameterTypes.Length; i++)
					{
						parameterTypes[i] = parameters[i].GetType();
					}

					// Only public instance methods whose parameter types match exactly are found.
					// Invoking is allowed only when the method also has ClientSideMethodAttribute.
					MethodInfo invokeMethod = this.Provider.Owner.GetType().GetMethod(method, parameterTypes);
					ClientSideMethodAttribute prop = invokeMethod == null ? null : Attribute.GetCustomAttribute(invokeMethod, typeof(ClientSideMethodAttribute), false) as ClientSideMethodAttribute;

					if (prop != null)
					{
						this.Provider.Response.ContentType = "text/plain";
						object result = invokeMethod.Invoke(this.Provider.Owner, parameters);
						if (result != null)
						{
							this.Provider.Response.Write(Convert.ToString(result));
						}
						if (prop.FlushAndClose)
						{
							// Response.End stops the request by throwing ThreadAbortException,
							// which is not caught here.
							this.Provider.Response.End();
						}
					}
				}
			}
			catch (InvalidAppServerSessionException)
			{
				// Just bail out.  There's no real point logging this.
			}
			return (method != null);
		}

		#endregion Public Methods
	}
}
