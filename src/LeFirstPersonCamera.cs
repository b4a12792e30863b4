/*
 * Adds keyboard movement to the mouse-look camera. Each frame the pressed keys give a direction in
 * camera space, which is turned to world space by the yaw alone and added to the position before
 * the base class recomputes the look-at point and matrices.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace leNorvilioGameReloaded
{
    public class LeFirstPersonCamera : LeMouseLookCamera
    {
        private const float MOVE_RATE = 0.1f;

        protected Vector3 movement = Vector3.Zero;

        public LeFirstPersonCamera(Game game)
            : base(game)
        { 
        }
        
        public override void Update(GameTime gameTime)
        {
            movement = Vector3.Zero;

            if (input.KeyboardState.IsKeyDown(Keys.A))
                movement.X -= MOVE_RATE;

            if (input.KeyboardState.IsKeyDown(Keys.D))
                movement.X += MOVE_RATE;

            if (input.KeyboardState.IsKeyDown(Keys.S))
                movement.Y -= MOVE_RATE;

            if (input.KeyboardState.IsKeyDown(Keys.W))
                movement.Y += MOVE_RATE;

            if (input.KeyboardState.IsKeyDown(Keys.X))
                movement.Z -= MOVE_RATE;

            if (input.KeyboardState.IsKeyDown(Keys.Z))
                movement.Z += MOVE_RATE;

            // Normalizing keeps diagonals from being faster: A and W give (-0.1, 0.1, 0), which
            // ends as (-0.0707, 0.0707, 0) after scaling by MOVE_RATE. The check avoids
            // normalizing a zero vector.
            if (movement.LengthSquared() != 0)
                movement.Normalize();

            movement *= MOVE_RATE;

            // Rotation of the yaw only matrix.
            rotationMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(cameraYaw));

            if (movement != Vector3.Zero)
            {
                movement = Vector3.Transform(movement, rotationMatrix);
                cameraPosition += movement;
            }

            base.Update(gameTime);
        }
    }
}
