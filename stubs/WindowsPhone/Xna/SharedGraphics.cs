// Stand-in for XNA's phone interop SharedGraphicsDeviceManager, UIElementRenderer and
// GraphicsDeviceExtensions.SetSharingMode. The shared device is the MonoGame game loop's device;
// Silverlight elements are not drawn, so a UIElementRenderer gives a blank texture of its size.
using System;
using System.Windows;
using Microsoft.Xna.Framework.Graphics;
using WindowsPhone.Host;

namespace Microsoft.Xna.Framework
{
    public class SharedGraphicsDeviceManager : IGraphicsDeviceService, IApplicationService
    {
        public SharedGraphicsDeviceManager()
        {
            Current = this;
        }

        public static SharedGraphicsDeviceManager Current { get; private set; }

        /// <summary>
        /// The device of the game loop that runs the app.
        /// </summary>
        public GraphicsDevice GraphicsDevice
        {
            get { return PhoneHost.Current?.GraphicsDevice; }
        }

        public event EventHandler<EventArgs> DeviceCreated;

        public event EventHandler<EventArgs> DeviceDisposing;

        public event EventHandler<EventArgs> DeviceReset;

        public event EventHandler<EventArgs> DeviceResetting;

        void IApplicationService.StartService(ApplicationServiceContext context)
        {
        }

        void IApplicationService.StopService()
        {
        }
    }

    public class UIElementRenderer
    {
        private readonly Texture2D texture;

        public UIElementRenderer(UIElement rootElement, int textureWidth, int textureHeight)
        {
            texture = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, textureWidth, textureHeight);
        }

        /// <summary>
        /// Transparent: the element is not drawn.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
        }

        public void Render()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public static class GraphicsDeviceExtensions
    {
        /// <summary>
        /// True while XNA draws the page in place of Silverlight (which is not drawn here: with
        /// sharing off the loop shows a black screen).
        /// </summary>
        internal static bool SharingMode;

        public static void SetSharingMode(this GraphicsDevice device, bool enabled)
        {
            SharingMode = enabled;
        }
    }
}
