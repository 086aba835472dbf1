/*
 * Walks the file's box tree from byte 0 with one big-endian reader, recursing into container boxes
 * and parsing only the leaf boxes it knows. Parsing state is shared across the recursive calls: a
 * trak box creates the current track and zeroes the timescale, duration and sample byte count, its
 * nested boxes fill them in, and when the trak ends the bit rate is computed and the track
 * appended. Some fields depend on box order within a trak: the frame rate needs mdhd read before
 * stsz, and the bit depth needs hdlr read before stsd. All parsing happens in the constructor;
 * enumeration only returns the collected tracks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Meldanix.Common.Core.Media
{
    /// <summary>
    /// The tracks of an MP4 (ISO base media) file, read from its moov box: each track's kind
    /// (hdlr), picture size (tkhd), duration and language (mdhd), coding and depth (stsd), and
    /// frame rate and average bit rate (stsz samples and bytes over the duration). The stream
    /// is left where it was.
    /// </summary>
    public class MP4Info : IEnumerable<MP4TrackInfo>
    {
        /// <summary>
        /// Tracks in the order their trak boxes appear in the file.
        /// </summary>
        private readonly List<MP4TrackInfo> _tracks = new List<MP4TrackInfo>();
        private readonly BinaryReader _reader;
        /// <summary>
        /// The track being filled in; replaced at each trak box and written to by the leaf box
        /// cases.
        /// </summary>
        private MP4TrackInfo _track;
        /// <summary>
        /// Units per second of the current track's media time, from mdhd; zero until mdhd is read.
        /// </summary>
        private long _timescale;
        private long _duration;
        /// <summary>
        /// Total sample bytes of the current track, from stsz, used for the bit rate.
        /// </summary>
        private long _sampleBytes;

        public MP4Info(Stream stream)
        {
            // The caller's position is restored in the finally block, even when parsing throws.
            long start = stream.Position;
            try
            {
                // leaveOpen is true, so the reader never closes the caller's stream.
                _reader = new BinaryReader(stream, Encoding.ASCII, true);
                stream.Position = 0;
                // Top-level boxes run to the stream's end.
                readBoxes(stream.Length);
            }
            finally
            {
                stream.Position = start;
            }
        }

        private void readBoxes(long end)
        {
            Stream stream = _reader.BaseStream;
            // Eight bytes is the smallest box header (32-bit size plus type); fewer left means no
            // further box can start before end.
            while (stream.Position + 8 <= end)
            {
                long boxStart = stream.Position;
                long size = readUInt32();
                string type = Encoding.ASCII.GetString(_reader.ReadBytes(4));
                // Size 1 means a 64-bit size follows the type.
                if (size == 1)
                {
                    size = (long)readUInt64();
                }
                else if (size == 0)
                {
                    // Size 0 means the box runs to the end of its enclosing range.
                    size = end - boxStart;
                }
                // Clamped so a box claiming more bytes than its parent has cannot move the reader
                // past the parent's end.
                long boxEnd = Math.Min(boxStart + size, end);
                // A size under 8 cannot cover its own header, so parsing stops at this level; the
                // enclosing call then continues from its own box end.
                if (size < 8)
                {
                    return;
                }

                switch (type)
                {
                    // These containers hold only boxes, so they are read by recursing over their
                    // own range.
                    case "moov":
                    case "mdia":
                    case "minf":
                    case "stbl":
                        readBoxes(boxEnd);
                        break;
                    case "trak":
                        _track = new MP4TrackInfo();
                        // Reset so one track's figures never carry into the next.
                        _timescale = _duration = _sampleBytes = 0;
                        readBoxes(boxEnd);
                        if (_timescale > 0 && _duration > 0)
                        {
                            // Example: 1,000,000 sample bytes, timescale 1000 and duration 10,000
                            // (10 s) give 1,000,000 × 8 × 1000 / 10,000 = 800,000 bits per second.
                            _track.BitRate = (long)(_sampleBytes * 8.0 * _timescale / _duration);
                        }
                        // A trak is added even when some of its boxes were absent, leaving those
                        // properties at their defaults.
                        _tracks.Add(_track);
                        break;
                    case "tkhd":
                        // version 1 has 64-bit times and duration; then reserved, layer,
                        // alternate group, volume, reserved and the matrix before the 16.16 size
                        bool longTrackTimes = _reader.ReadByte() == 1;
                        // Version 0 example: 3 flag bytes, then 20 bytes of times, track ID,
                        // reserved and duration, then 52 more, puts the reader at the width.
                        stream.Position += (longTrackTimes ? 32 : 20) + 3 + 52;
                        // Width and height are 16.16 fixed point; shifting by 16 keeps whole
                        // pixels, so 0x07800000 gives 1920.
                        _track.Width = readUInt32() >> 16;
                        _track.Height = readUInt32() >> 16;
                        break;
                    case "mdhd":
                        bool longTimes = _reader.ReadByte() == 1;
                        // Skips the flags and the creation and modification times, 4 bytes each in
                        // version 0 and 8 in version 1.
                        stream.Position += 3 + (longTimes ? 16 : 8);
                        _timescale = readUInt32();
                        _duration = longTimes ? (long)readUInt64() : readUInt32();
                        // ISO 639-2/T code, three letters of five bits each
                        long language = (_reader.ReadByte() << 8) | _reader.ReadByte();
                        // Each letter is stored as its code minus 0x60; for example packed 5575
                        // splits into 5, 14 and 7, which read back as e, n, g.
                        _track.Language = new string(new[] { (char)(((language >> 10) & 31) + 0x60),
                            (char)(((language >> 5) & 31) + 0x60), (char)((language & 31) + 0x60) });
                        if (_timescale > 0)
                        {
                            // Example: duration 441,000 at timescale 44,100 gives 441,000 × 1000 /
                            // 44,100 = 10,000 ms.
                            _track.DurationInMilliseconds = _duration * 1000 / _timescale;
                        }
                        break;
                    case "hdlr":
                        // Skips version, flags and the 4-byte pre-defined field to reach the
                        // handler type.
                        stream.Position += 8;
                        string handler = Encoding.ASCII.GetString(_reader.ReadBytes(4));
                        _track.Type = handler == "vide" ? MP4TrackInfo.TrackType.Video
                            : handler == "soun" ? MP4TrackInfo.TrackType.Audio : MP4TrackInfo.TrackType.Other;
                        break;
                    case "stsd":
                        // the first sample entry: its format, and for video the depth that
                        // follows the reserved fields, sizes, resolutions, frame count and
                        // compressor name
                        stream.Position += 12;
                        // The 12 bytes skipped are version and flags, the entry count and the
                        // first entry's size, leaving the reader at its format code.
                        _track.Coding = Encoding.ASCII.GetString(_reader.ReadBytes(4));
                        // Only avc1, avc3 and mp4a get friendly names; any other code is shown as
                        // is.
                        _track.CodingName = _track.Coding == "avc1" || _track.Coding == "avc3" ? "H.264"
                            : _track.Coding == "mp4a" ? "AAC" : _track.Coding;
                        if (_track.Type == MP4TrackInfo.TrackType.Video)
                        {
                            // Depth is read only when an earlier hdlr in this trak set the type to
                            // Video; other entries are left at depth 0.
                            stream.Position += 74;
                            _track.BitDepth = (_reader.ReadByte() << 8) | _reader.ReadByte();
                        }
                        break;
                    case "stsz":
                        // Skips version and flags.
                        stream.Position += 4;
                        long sampleSize = readUInt32();
                        long sampleCount = readUInt32();
                        if (_duration > 0)
                        {
                            // Example: 300 samples with timescale 12,800 and duration 128,000 give
                            // 300 × 12,800 / 128,000 = 30 per second; each sample counts as a
                            // frame.
                            _track.FrameRate = sampleCount * (double)_timescale / _duration;
                        }
                        // A nonzero sample size means every sample has that size and no per-sample
                        // table follows.
                        if (sampleSize != 0)
                        {
                            _sampleBytes = sampleSize * sampleCount;
                        }
                        else
                        {
                            // Otherwise the table lists one 32-bit size per sample, summed here.
                            for (long i = 0; i < sampleCount; i++)
                            {
                                _sampleBytes += readUInt32();
                            }
                        }
                        break;
                }
                // Jumping to the box end skips any unread or unknown content, so a partly parsed
                // box never misaligns the next one.
                stream.Position = boxEnd;
            }
        }

        /// <summary>
        /// Reads 4 bytes as a big-endian unsigned value, widened to long so values above int's
        /// range stay positive.
        /// </summary>
        private long readUInt32()
        {
            byte[] b = _reader.ReadBytes(4);
            return ((long)b[0] << 24) | ((long)b[1] << 16) | ((long)b[2] << 8) | b[3];
        }

        /// <summary>
        /// High word first, matching the file's big-endian order.
        /// </summary>
        private ulong readUInt64()
        {
            return ((ulong)readUInt32() << 32) | (ulong)readUInt32();
        }

        public IEnumerator<MP4TrackInfo> GetEnumerator()
        {
            return _tracks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
