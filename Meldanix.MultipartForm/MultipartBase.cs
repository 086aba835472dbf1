using System;
using System.IO;
using System.Collections;

namespace Meldanix.MultipartForm
{
    /// <summary>
    /// Summary description for MultipartBase.
    /// </summary>
    public class MultipartBase : IDisposable
    {
        private Headers _headers;
        private MemoryStream _memStream;
        private bool _disposed = false;

        public MultipartBase()
        {
            _headers = new Headers();
            _memStream = new MemoryStream();
            ContentLength = 0; //initialize header
            ContentType = ""; //initialize header
        }

        public System.Collections.Hashtable Headers
        {
            get
            {
                return _headers;
            }
        }

        public int ContentLength
        {
            get
            {
                HeaderItem val = (HeaderItem)this.Headers[MultipartForm.Strings.CONTENTLENGTH];

                int i = Convert.ToInt32(val.ToString());

                return i;
            }
            set
            {
                HeaderItem val = (HeaderItem)this.Headers[MultipartForm.Strings.CONTENTLENGTH];
                if (val == null)
                {
                    val = new HeaderItem();
                    val.Name = MultipartForm.Strings.CONTENTLENGTH;
                    val.Values.Add(value.ToString(), "");

                    this.Headers.Add(val.Name, val);
                }
                else
                {
                    val.Values.Clear();
                    val.Values.Set(value.ToString(), "");
                }
            }
        }

        public string ContentType
        {
            get
            {
                HeaderItem val = (HeaderItem)this.Headers[MultipartForm.Strings.CONTENTTYPE];

                string s = "";
                if (val.Values.Keys.Count > 0)
                {
                    s = val.Values.Keys[0];
                }

                return s;
            }
            set
            {
                HeaderItem val = (HeaderItem)this.Headers[MultipartForm.Strings.CONTENTTYPE];
                if (val == null)
                {
                    val = new HeaderItem(MultipartForm.Strings.CONTENTTYPE, value.ToString());

                    this.Headers.Add(val.Name, val);
                }
                else
                {
                    val.Values.Clear();
                    val.Values.Set(value.ToString(), "");
                }
            }
        }

        #region IDisposable Member

        public void Dispose()
        {
            // Call the Dispose method of this class.
            // This will Dispose all resources currently held by this class.
            Dispose(true);
            // Notify the garbage collector not to
            // call the finalize method since
            // any necessary cleanup has already been done.
            GC.SuppressFinalize(this);
        }
        #endregion

        // This Dispose method will be called
        // either by a user's code or by the
        // finalize method.
        // The boolean value passed indicates
        // whether the method has been called directly
        // or indirectly by a user's code. If disposing
        // equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged
        // resources can be disposed.
        // If disposing equals false, the method has been called
        // by the runtime from inside the finalize method.
        // Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_memStream != null)
                    {
                        _memStream.Dispose();
                        _memStream = null;
                    }
                }
            }
            _disposed = true;
        }
    }
}
