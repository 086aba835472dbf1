/*
 * Converts any certificate reference to a configuration element. An argument that already is one
 * is returned as the same instance; anything else is wrapped in a new element built from it.
 */
namespace Meldanix.Authentication.Configuration
{
    public static class CertificateReferenceElementUtility
    {
        public static CertificateReferenceElement AsCertificateReferenceElement(this ICertificateReference icert)
        {
            var element = icert as CertificateReferenceElement;
            if (element != null) return element;
            return new CertificateReferenceElement(icert);
        }
    }
}
