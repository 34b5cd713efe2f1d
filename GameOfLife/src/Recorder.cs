using SharpAvi;
using SharpAvi.Output;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace GameOfLife
{
    /// <summary>
    /// What to record: the AVI file, frames per second, the video codec and the JPEG quality (0..100).
    /// </summary>
    public class RecorderParams
    {
        public RecorderParams(string fileName, int framesPerSecond, FourCC codec, int quality)
        {
            FileName = fileName;
            FramesPerSecond = framesPerSecond;
            Codec = codec;
            Quality = quality;
        }

        public string FileName { get; private set; }
        public int FramesPerSecond { get; private set; }
        public FourCC Codec { get; private set; }
        public int Quality { get; private set; }
    }

    /// <summary>
    /// Records the screen into a Motion-JPEG AVI from the constructor on, one frame per 1/fps seconds on a
    /// thread of its own, until Dispose finishes the file.
    /// </summary>
    public class Recorder : IDisposable
    {
        private readonly RecorderParams param;
        private readonly AviWriter writer;
        private readonly AviVideoStream stream;
        private readonly Rectangle screen;
        private readonly Thread thread;
        private readonly ManualResetEvent stop = new ManualResetEvent(false);
        private int frameCount;

        public Recorder(RecorderParams param)
        {
            this.param = param;
            screen = Screen.PrimaryScreen.Bounds;
            writer = new AviWriter(param.FileName) { FramesPerSecond = param.FramesPerSecond };
            stream = writer.AddVideoStream(screen.Width, screen.Height, param.Codec);
            thread = new Thread(Record) { IsBackground = true, Name = "Recorder" };
            thread.Start();
        }

        /// <summary>The frames written so far.</summary>
        public int FrameCount { get { return frameCount; } }

        private void Record()
        {
            ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            var options = new EncoderParameters(1);
            options.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)param.Quality);
            int period = 1000 / param.FramesPerSecond;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            using (var bmp = new Bitmap(screen.Width, screen.Height))
            using (var g = Graphics.FromImage(bmp))
            {
                do
                {
                    g.CopyFromScreen(screen.Location, Point.Empty, screen.Size);
                    using (var ms = new MemoryStream())
                    {
                        bmp.Save(ms, jpeg, options);
                        // A frame that took longer than its period is written again for each period
                        // missed, so the video plays in real time.
                        long due = clock.ElapsedMilliseconds * param.FramesPerSecond / 1000 + 1;
                        do
                        {
                            stream.WriteFrame(true, ms.GetBuffer(), 0, (int)ms.Length);
                            Interlocked.Increment(ref frameCount);
                        } while (frameCount < due);
                    }
                } while (!stop.WaitOne(period));
            }
        }

        /// <summary>Stops recording and finishes the AVI file.</summary>
        public void Dispose()
        {
            stop.Set();
            thread.Join();
            writer.Close();
        }
    }
}
