/*
 * Helpers for the pipe wire format: big-endian conversion of 32-bit length headers, and a
 * serializable packet that holds either a command or its result, with a flag that records which
 * one.
 */
using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.Pipe
{
    public static class BigEndianConverter
    {
        public static byte[] GetBytesBE(int value)
        {
            // BitConverter follows host byte order, so on little-endian hosts the bytes are
            // reversed; 256 becomes 00 00 01 00.
            byte[] bytes = System.BitConverter.GetBytes(value);

            if (System.BitConverter.IsLittleEndian)
                Array.Reverse(bytes);

            return bytes;
        }

        public static int GetIntFromBE(byte[] bigEndianBytes)
        {
            // Reverses the caller's array in place, so on little-endian hosts bytes 00 00 01 00
            // give 256 but the array is left holding 00 01 00 00.
            if (System.BitConverter.IsLittleEndian)
                Array.Reverse(bigEndianBytes);

            return System.BitConverter.ToInt32(bigEndianBytes, 0);
        }
    }

    [Serializable]
    public class WorkPacket<TCommand, TResult>
    {
        public WorkPacket(TCommand command)
        {
            this._command = command;
            this._result = default(TResult);
            this._isResult = false;
        }

        public WorkPacket(TResult result)
        {
            this._command = default(TCommand);
            this._result = result;
            this._isResult = true;
        }

        private TCommand _command;
        private TResult _result;
        private readonly bool _isResult;

        /// <summary>
        /// Each accessor throws when used on the other kind of packet, so a receiver must know
        /// which direction a packet travelled before reading it.
        /// </summary>
        public TCommand Command
        {
            get
            {
                if (_isResult)
                    throw new Exception("Packet is result packet");
                return _command;
            }
        }

        public TResult CommandResult
        {
            get
            {
                if (!_isResult)
                    throw new Exception("Packet is command packet");
                return _result;
            }
        }
    }
}
