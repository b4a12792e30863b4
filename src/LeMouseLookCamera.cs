using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Camera turned by mouse movement. Yaw and pitch are kept in degrees and rebuilt into a
    /// rotation of cameraForward every frame.
    /// </summary>
    public class LeMouseLookCamera : LeCamera
    {
        protected IInput input;

        protected int centerX, centerY;
        protected int deltaX, deltaY;

        protected float cameraYaw = 0;
        protected float cameraPitch = 0;

        protected Matrix rotationMatrix;

        public LeMouseLookCamera(Game game)
            : base(game)
        {
            // This requires an IInput service to be registered before the camera is constructed;
            // otherwise input is null and Update throws.
            input = (IInput)game.Services.GetService(typeof(IInput));

            // The centre is taken once at construction, so a later window resize leaves the
            // recentring point where it was.
            centerX = Game.Window.ClientBounds.Width / 2;
            centerY = Game.Window.ClientBounds.Height / 2;

            // Center mouse.
            Mouse.SetPosition(centerX, centerY);
        }

        public override void Update(GameTime gameTime)
        {
            // Find mouse deltas.
            deltaX = centerX - input.MousePositionX;
            // The mouse offset from the centre is used as degrees directly, so one pixel turns the
            // view one degree. The subtraction makes moving right or down give negative deltas.
            deltaY = centerY - input.MousePositionY;

            // Re-center the mouse.
            Mouse.SetPosition(centerX, centerY);

            // Update smooth mouse pos.
            input.SmoothMousePos = new Vector2(deltaX, deltaY);

            // Get change in yaw.
            cameraYaw += input.SmoothMousePos.X;
            // Get change in pitch.
            cameraPitch += input.SmoothMousePos.Y;
            
            // Wrap yaw to usable values.
            if (cameraYaw > 360) cameraYaw -= 360; else if (cameraYaw < 0) cameraYaw += 360;
            // Clamp pitch to usable values.
            if (cameraPitch > 89) cameraPitch = 89; else if (cameraPitch < -89) cameraPitch = -89;

            // Create yaw rotation matrix.
            Matrix.CreateRotationZ(MathHelper.ToRadians(cameraYaw), out rotationMatrix);

            // Multiply pitch with yaw, storing the total rotation in "rotationMatrix".
            rotationMatrix = Matrix.CreateRotationX(MathHelper.ToRadians(cameraPitch)) * rotationMatrix;
            
            // Add camera position to camera's forward vector, to find the cameras lookat position, giving you in the end a circular camera rotation.
            cameraLookAt = Vector3.Add(cameraPosition, Vector3.Transform(cameraForward, rotationMatrix));

            base.Update(gameTime);
        }
    }
}
