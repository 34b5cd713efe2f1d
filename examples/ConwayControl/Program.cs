// Example host of the Silverlight Conway control (program 2): it does the host's part and no more. As
// its App's Startup (GameWiring.RootVisualSetter) does, it creates new GameControl(256), here on the
// phone stand-in's UI thread, whose loop runs the dispatcher the control draws each generation through.
// Silverlight is not drawn, so the mouse cannot reach the control: the example raises its
// MouseLeftButtonUp once, as the user's click. It prints the live (white) cells of the control's bitmap
// on each frame before the click, then on each new picture after it, and ends.
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GameOfLife;
using Microsoft.Xna.Framework;
using WindowsPhone.Host;

namespace ConwayControl
{
    internal class ConwayControlHost : PhoneHost
    {
        private const int FramesBeforeClick = 5;
        private const int Generations = 10;

        private GameControl control;
        private int[] shown;
        private int frame;
        private int generation;

        protected override void Initialize()
        {
            base.Initialize();
            control = new GameControl(256);
        }

        protected override void Update(GameTime gameTime)
        {
            // The stand-in's loop runs the dispatcher here, drawing at most one generation a frame.
            base.Update(gameTime);
            int[] pixels = ((WriteableBitmap)((Image)control.Content).Source).Pixels;
            int live = pixels.Count(pixel => pixel == -1);
            if (frame < FramesBeforeClick)
            {
                Console.WriteLine("frame " + frame + ", before the click: " + live + " live cells");
            }
            else if (frame == FramesBeforeClick)
            {
                Console.WriteLine("click");
                control.RaiseMouseLeftButtonUp(new MouseButtonEventArgs());
            }
            else if (!pixels.SequenceEqual(shown))
            {
                generation++;
                Console.WriteLine("generation " + generation + " after the click: " + live + " live cells");
                if (generation == Generations)
                {
                    Exit();
                }
            }
            shown = (int[])pixels.Clone();
            frame++;
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            using (var host = new ConwayControlHost())
            {
                host.Run();
            }
        }
    }
}
