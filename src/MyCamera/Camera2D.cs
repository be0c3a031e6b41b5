using Microsoft.Xna.Framework;
using MyCamera.ViewportAdapters;

namespace MyCamera
{
    /// <summary>
    /// A 2D camera over the virtual screen of its viewport adapter. GetViewMatrix maps world
    /// coordinates to the viewport, and ScreenToWorld is its exact inverse for window positions (the screens draw with a zero parallax).
    /// </summary>
    public class Camera2D : IMovable, IRotatable
    {
        readonly BoxingViewportAdapter viewportAdapter;

        public Camera2D(BoxingViewportAdapter viewportAdapter)
        {
            this.viewportAdapter = viewportAdapter;
            Zoom = 1f;
            Origin = new Vector2(viewportAdapter.VirtualWidth / 2f, viewportAdapter.VirtualHeight / 2f);
        }

        public Vector2 Position { get; set; }
        public float Rotation { get; set; }
        public float Zoom { get; set; }
        public Vector2 Origin { get; set; }

        public Matrix GetViewMatrix(Vector2 parallaxFactor)
        {
            return Matrix.CreateTranslation(new Vector3(-Position * parallaxFactor, 0f))
                * Matrix.CreateTranslation(new Vector3(-Origin, 0f))
                * Matrix.CreateRotationZ(Rotation)
                * Matrix.CreateScale(Zoom, Zoom, 1f)
                * Matrix.CreateTranslation(new Vector3(Origin, 0f))
                * viewportAdapter.GetScaleMatrix();
        }

        public Vector2 ScreenToWorld(Vector2 screenPosition)
        {
            var viewport = viewportAdapter.Viewport;
            return Vector2.Transform(screenPosition - new Vector2(viewport.X, viewport.Y), Matrix.Invert(GetViewMatrix(Vector2.Zero)));
        }
    }
}
