/*
 * Gives every HTTP request this client creates one shared CookieContainer, so cookies set by a
 * response are sent again on later requests from the same instance.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Web;

namespace Meldanix.Core.Media.Twistage
{
	public class CookiwebClient : WebClient
	{
	    private CookieContainer cookies = new CookieContainer();
	    
	    public CookieContainer Cookies{
			get { return cookies;}
		}
	    
	    protected override WebRequest GetWebRequest(Uri address)
	    {
	        WebRequest request = base.GetWebRequest(address);
	        // Only an exact HttpWebRequest gets the container; other request types are returned
	        // unchanged.
	        if (request.GetType() == typeof(HttpWebRequest))
	            ((HttpWebRequest)request).CookieContainer = cookies;
	        return request;
	    }
	}
}
