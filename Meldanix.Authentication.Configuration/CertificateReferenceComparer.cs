/*
 * Orders certificate references through both the non-generic and the generic comparer interfaces.
 * The object overload checks both types and then hands off to the typed overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.Authentication.Configuration
{
    public class CertificateReferenceComparer : IComparer 
        ,IComparer<ICertificateReference> 
    {
        //adhere to System.Collections.IComparer contract. 
        public int Compare(Object x, Object y)
        {
            var a = x as ICertificateReference;
            var b = y as ICertificateReference;
            // A null argument, or one that is not an ICertificateReference, throws here before any
            // comparison is made.
            if(a == null || b == null)
            {
                throw new ArgumentException();
            }
            return Compare(a, b);
        }

        public int Compare(ICertificateReference x, ICertificateReference y)
        {
            if(x.FindType == y.FindType)
            {
                // Spaces are removed and case is ignored, so "AB 12 cd" and "ab12CD" compare as 0.
                var a = x.FindValue.Replace(" ","");
                var b = y.FindValue.Replace(" ","");
                return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
            }
            else{
                // References with different find types never compare equal, and -1 comes back
                // whichever argument is first.
                return -1;
            }
        }
    }
}
