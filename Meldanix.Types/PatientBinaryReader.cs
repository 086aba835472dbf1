using System;
using System.IO;
using System.Threading;

namespace Meldanix.Types
{
    public sealed class PatientBinaryReader : BinaryReader
    {
        private byte[] _byteBuffer = new byte[1];
        private const Int32 _readTimeout = 10000;
        private volatile bool _timedout;
        private Timer _timer;
        private bool _leaveOpen;

        public PatientBinaryReader(Stream baseStream)
            : base(baseStream)
        {
        }

        public PatientBinaryReader(Stream baseStream, bool leaveOpen)
            : base(baseStream)
        {
            _leaveOpen = leaveOpen;
        }

        /// <summary>
        /// Reads a Byte array from the steam.  If it cannot read count bytes it
        /// will wait for a period of time for the data to come in and continue to
        /// try.  If it still cannot read count bytes it will throw an exception.
        /// This is generally used for networking applications where you will never
        /// have the full data when you call read and will need to wait for it to
        /// be given to you.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public override Int32 Read(Byte[] buffer, Int32 index, Int32 count)
        {
            // Reads from the base stream are retried until exactly count bytes arrive. A stream
            // that has ended without sending more will only stop through the timeout.
            Int32 temp = base.Read(buffer, index, count);

            if (temp != count)
            {
                // The timer is created once and then reused; each successful read restarts its ten
                // second window.
                if (_timer == null)
                    _timer = new Timer(timeoutTime, null, _readTimeout, Timeout.Infinite);
                else
                    _timer.Change(_readTimeout, Timeout.Infinite);

                Int32 total = temp;
                do
                {
                    if (_timedout)
                    {
                        throw new TimeoutException("The HttpInputStream could not be read in a timely manner.");
                    }

                    temp = base.Read(buffer, index + total, count - total);

                    if (temp > 0)
                    {
                        total += temp;
                        _timer.Change(_readTimeout, Timeout.Infinite);
                    }
                    else
                    {
                        // This is a short pause before retrying, so an empty read does not spin
                        // the CPU while waiting for data.
                        Thread.Sleep(100);
                    }
                } while (total != count);
                // The timer is stopped but _timedout is never cleared, so after one timeout every
                // later partial read throws at once.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                temp = total;
            }
            return temp;
        }

        public override Byte ReadByte()
        {
            if (BaseStream == null)
                throw new ObjectDisposedException("Stream is closed");

            if (base.Read(_byteBuffer, 0, 1) == 0)
                throw new EndOfStreamException("Reached end of stream");

            return _byteBuffer[0];
        }

        public override void Close()
        {
            // BinaryReader.Dispose calls BaseStream.Close which will in turn
            //  call WebFileTransferStream.Close calls this.Dispose which will
            //  cause this to be disposed of.  In the destructor after we return
            //  from BinaryReader.Dispose the finializer is then called which
            //  calls Dispose again which calls BaseStream.Dispose on an already
            //  disposed BaseStream which throws an exception.  That explains
            //  why the exception is occuring with no explicit call to Close or
            //  Dispose.
            this.Dispose(true);
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
            
            // With leaveOpen set, the base reader is disposed with false, so the base stream is
            // not closed.
            if (_leaveOpen)
                base.Dispose(false);
            else
                base.Dispose(disposing);
        }

        private void timeoutTime(Object state)
        {
            _timedout = true;
        }
    }
}
