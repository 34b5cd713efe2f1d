// Stand-in for the SharpAvi library (FourCC, CodecIds and the AVI writer), which NuGet does not serve here.
// Only what the program calls: an AviWriter with one video stream that writes a real RIFF AVI file
// (hdrl with avih/strh/strf, movi with one '00dc' chunk per frame, idx1 index) from frames that are
// already encoded, e.g. JPEG images for Motion-JPEG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SharpAvi
{
    /// <summary>A four-character code as used in RIFF files.</summary>
    public struct FourCC
    {
        private readonly string text;

        public FourCC(string text)
        {
            this.text = text.PadRight(4);
        }

        public byte[] GetBytes() { return Encoding.ASCII.GetBytes(text ?? "    "); }
    }

    /// <summary>Codec identifiers.</summary>
    public static class CodecIds
    {
        public static readonly FourCC MotionJpeg = new FourCC("MJPG");
    }
}

namespace SharpAvi.Output
{
    using SharpAvi;

    /// <summary>Writes an AVI file with one video stream; Close finishes the headers and the index.</summary>
    public class AviWriter
    {
        private const int HeaderSize = 224; // RIFF, hdrl list and the 'movi' list header
        private readonly FileStream file;
        private readonly BinaryWriter writer;
        private readonly List<int[]> index = new List<int[]>(); // offset from 'movi', size
        private AviVideoStream stream;
        private bool closed;

        public AviWriter(string fileName)
        {
            FramesPerSecond = 25;
            file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            writer = new BinaryWriter(file);
            writer.Write(new byte[HeaderSize]);
        }

        public int FramesPerSecond { get; set; }

        public AviVideoStream AddVideoStream(int width, int height, FourCC codec)
        {
            if (stream != null) throw new InvalidOperationException("This writer holds one video stream.");
            stream = new AviVideoStream(this, width, height, codec);
            return stream;
        }

        internal void WriteChunk(byte[] data, int start, int count)
        {
            if (closed) throw new ObjectDisposedException(nameof(AviWriter));
            index.Add(new[] { (int)file.Position - (HeaderSize - 4), count });
            writer.Write(Encoding.ASCII.GetBytes("00dc"));
            writer.Write(count);
            writer.Write(data, start, count);
            if (count % 2 == 1) writer.Write((byte)0);
        }

        public void Close()
        {
            if (closed) return;
            closed = true;
            int moviEnd = (int)file.Position;
            writer.Write(Encoding.ASCII.GetBytes("idx1"));
            writer.Write(index.Count * 16);
            foreach (var entry in index)
            {
                writer.Write(Encoding.ASCII.GetBytes("00dc"));
                writer.Write(0x10); // AVIIF_KEYFRAME: every JPEG frame stands alone
                writer.Write(entry[0]);
                writer.Write(entry[1]);
            }
            int fileEnd = (int)file.Position;
            file.Position = 0;
            WriteHeader(fileEnd, moviEnd);
            writer.Close();
        }

        private void WriteHeader(int fileEnd, int moviEnd)
        {
            int width = stream?.Width ?? 0, height = stream?.Height ?? 0;
            int frames = index.Count, maxFrame = 0;
            foreach (var entry in index) maxFrame = Math.Max(maxFrame, entry[1]);
            FourCC codec = stream?.Codec ?? new FourCC("    ");

            Fcc("RIFF"); writer.Write(fileEnd - 8); Fcc("AVI ");
            Fcc("LIST"); writer.Write(192); Fcc("hdrl");
            Fcc("avih"); writer.Write(56);
            writer.Write(1000000 / Math.Max(1, FramesPerSecond)); // microseconds per frame
            writer.Write(maxFrame * FramesPerSecond);               // max bytes per second
            writer.Write(0);                                        // padding granularity
            writer.Write(0x10);                                     // AVIF_HASINDEX
            writer.Write(frames);
            writer.Write(0);                                        // initial frames
            writer.Write(1);                                        // streams
            writer.Write(maxFrame + 8);                             // suggested buffer size
            writer.Write(width); writer.Write(height);
            writer.Write(new byte[16]);                             // reserved
            Fcc("LIST"); writer.Write(116); Fcc("strl");
            Fcc("strh"); writer.Write(56);
            Fcc("vids"); writer.Write(codec.GetBytes());
            writer.Write(0);                                        // flags
            writer.Write((short)0); writer.Write((short)0);         // priority, language
            writer.Write(0);                                        // initial frames
            writer.Write(1); writer.Write(FramesPerSecond);         // scale, rate: frames per second
            writer.Write(0); writer.Write(frames);                  // start, length
            writer.Write(maxFrame + 8);                             // suggested buffer size
            writer.Write(-1); writer.Write(0);                      // quality, sample size
            writer.Write((short)0); writer.Write((short)0); writer.Write((short)width); writer.Write((short)height);
            Fcc("strf"); writer.Write(40);                          // BITMAPINFOHEADER
            writer.Write(40); writer.Write(width); writer.Write(height);
            writer.Write((short)1); writer.Write((short)24);
            writer.Write(codec.GetBytes());
            writer.Write(width * height * 3);
            writer.Write(new byte[16]);
            Fcc("LIST"); writer.Write(moviEnd - (HeaderSize - 4)); Fcc("movi");
        }

        private void Fcc(string code) { writer.Write(Encoding.ASCII.GetBytes(code)); }
    }

    /// <summary>The video stream of an AviWriter; each frame is one already encoded image.</summary>
    public class AviVideoStream
    {
        private readonly AviWriter owner;

        internal AviVideoStream(AviWriter owner, int width, int height, FourCC codec)
        {
            this.owner = owner;
            Width = width;
            Height = height;
            Codec = codec;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public FourCC Codec { get; private set; }

        public void WriteFrame(bool isKeyFrame, byte[] frameData, int startIndex, int count)
        {
            owner.WriteChunk(frameData, startIndex, count);
        }
    }
}
