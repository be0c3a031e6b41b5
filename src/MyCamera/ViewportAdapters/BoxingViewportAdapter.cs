using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyCamera.ViewportAdapters
{
    /// <summary>
    /// Fits a virtual screen into the window at the largest scale that keeps its shape, centred
    /// in a viewport box, with bars on the two sides that are left over.
    /// </summary>
    public class BoxingViewportAdapter
    {
        readonly GameWindow window;
        readonly GraphicsDevice graphicsDevice;
        Rectangle clientBounds;
        float scale;

        public int VirtualWidth { get; }
        public int VirtualHeight { get; }

        public BoxingViewportAdapter(GameWindow window, GraphicsDevice graphicsDevice, int virtualWidth, int virtualHeight)
        {
            this.window = window;
            this.graphicsDevice = graphicsDevice;
            VirtualWidth = virtualWidth;
            VirtualHeight = virtualHeight;
            Reset();
        }

        public Viewport Viewport { get { return graphicsDevice.Viewport; } }

        /// <summary>Sets the viewport box for the window's current size.</summary>
        public void Reset()
        {
            clientBounds = window.ClientBounds;
            int width = graphicsDevice.PresentationParameters.BackBufferWidth;
            int height = graphicsDevice.PresentationParameters.BackBufferHeight;
            scale = MathHelper.Min((float)width / VirtualWidth, (float)height / VirtualHeight);
            int boxWidth = (int)(VirtualWidth * scale + 0.5f), boxHeight = (int)(VirtualHeight * scale + 0.5f);
            graphicsDevice.Viewport = new Viewport((width - boxWidth) / 2, (height - boxHeight) / 2, boxWidth, boxHeight);
        }

        public Matrix GetScaleMatrix()
        {
            if (window.ClientBounds.Size != clientBounds.Size)
                Reset();
            return Matrix.CreateScale(scale, scale, 1f);
        }
    }
}
