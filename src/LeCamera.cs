using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Camera component that rebuilds its view, projection and frustum every update from its
    /// position, look-at point and up vector. The scene uses Z as up.
    /// </summary>
    public class LeCamera : GameComponent, ICamera
    {
        protected Vector3 cameraPosition = new Vector3(0, 0, 3);
        public Vector3 CameraPosition
        {
            get { return cameraPosition; }
            set { cameraPosition = value; }
        }

        protected Vector3 cameraForward = new Vector3(0, 1, 0);
        public Vector3 CameraForward
        {
            get { return cameraForward; }
            set { cameraForward = value; }
        }

        protected Vector3 cameraUp = new Vector3(0, 0, 1);
        public Vector3 CameraUp
        {
            get { return cameraUp; }
            set { cameraUp = value; }
        }

        protected Vector3 cameraLookAt = new Vector3(1, 3, 5);
        public Vector3 CameraLookAt
        {
            get { return cameraLookAt; }
            set { cameraLookAt = value; }
        }

        // Aspect ratio, usually width/height of screen.
        private float aspectRatio = 4f / 3f;
        public float AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; }
        }

        // Field of view, determines how wide the camera can see.
        private float fieldOfView = MathHelper.ToRadians(45f);
        public float FieldOfView
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        // The nearest distance the camera can see.
        private float nearPlaneDistance = 1f;
        public float NearPlaneDistance
        {
            get { return nearPlaneDistance; }
            set { nearPlaneDistance = value; }
        }

        // The furthest distance the camera can see.
        private float farPlaneDistance = 10000f;
        public float FarPlaneDistance
        {
            get { return farPlaneDistance; }
            set { farPlaneDistance = value; }
        }

        protected Matrix view;
        public Matrix View
        {
            get { return view; }
        }
        
        protected Matrix projection;
        public Matrix Projection
        {
            get { return projection; }
        }

        // Height of the water surface.
        protected float waterHeight = 5f;

        protected Matrix reflectionView;
        public Matrix ReflectionView
        {
            get { return reflectionView; }
        }

        protected BoundingFrustum bFrustum;
        public BoundingFrustum BFrustum
        {
            get { return bFrustum; }
        }

        /// <summary>
        /// Only one ICamera can be registered this way, because adding a second service of the same
        /// type throws.
        /// </summary>
        public LeCamera(Game game)
            : base(game)
        {
            // Register this camera in Services.
            // Allows all game components to search for ICamera to find this camera service.
            game.Services.AddService(typeof(ICamera), this);
        }

        public override void Initialize()
        {
            // Setup camera matrices.
            Matrix.CreatePerspectiveFieldOfView(FieldOfView, AspectRatio, NearPlaneDistance, FarPlaneDistance, out projection);
            // The look-at point must differ from the position and must not lie along the up
            // vector, or the view matrix degenerates.
            Matrix.CreateLookAt(ref cameraPosition, ref cameraLookAt, ref cameraUp, out view);

            // Create the view frustum for the camera.
            bFrustum = new BoundingFrustum(view * projection);

            base.Initialize();
        }

        /// <summary>
        /// Subclasses set position and look-at first and then call this base Update last, so the
        /// matrices reflect the current frame's input.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Update the camera's view and projection matrices.
            updateMatrices();

            // Update the camera's frustum.
            bFrustum = new BoundingFrustum(View * Projection);

            base.Update(gameTime);
        }

        /// <summary>
        /// The projection is also rebuilt here, so changes to field of view, aspect ratio or the
        /// clip planes take effect on the next update.
        /// </summary>
        private void updateMatrices()
        {
            // Update camera's view and projection matrices.
            Matrix.CreateLookAt(ref cameraPosition, ref cameraLookAt, ref cameraUp, out view);
            Matrix.CreatePerspectiveFieldOfView(FieldOfView, AspectRatio, NearPlaneDistance, FarPlaneDistance, out projection);
        }
    }
}
