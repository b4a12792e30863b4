using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace leNorvilioGameReloaded.Tests
{
    public class GameTests
    {
        /// <summary>
        /// The camera is registered as the ICamera service, but the tests need its concrete type.
        /// </summary>
        private static LeCamera Camera(Game game)
        {
            return (LeCamera)game.Services.GetService(typeof(ICamera));
        }

        [Fact]
        public void EachFrameLineDrawsTheSkyAndTheTerrain()
        {
            // Three empty lines make three frames with no keys. More than one draw means both the
            // sky and the terrain were drawn.
            var frames = Helpers.Run(new LeNorvilioGame(), "\n\n\n");

            Assert.Equal(3, frames.Count);
            Assert.All(frames, frame => Assert.True(frame.Draws > 1 && frame.Primitives > 2));
        }

        [Fact]
        public void MouseOffsetTurnsYawPastZeroAndStopsPitchAt89()
        {
            LeNorvilioGame game = new LeNorvilioGame();
            // The centre is (400, 300): 20 pixels right, then 600 pixels up.
            Helpers.Run(game, "420 300\n400 -300\n");

            LeCamera camera = Camera(game);
            // The yaw is private, so it is read through reflection by its field name.
            float yaw = (float)typeof(LeMouseLookCamera).GetField("cameraYaw", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(camera);
            Vector3 look = camera.CameraLookAt - camera.CameraPosition;
            // Twenty pixels right leave the yaw at 340, so it wraps past zero instead of going
            // negative.
            Assert.Equal(340f, yaw);
            Assert.True(look.X > 0);
            // Six hundred pixels up would pitch past vertical, but the pitch stops at 89 degrees.
            // The look vector has unit length, so its Z is sin 89°.
            Assert.Equal(MathF.Sin(MathHelper.ToRadians(89)), look.Z, 4);
        }

        [Fact]
        public void KeysMoveInTheYawPlaneAndDiagonalsAreNoFaster()
        {
            LeNorvilioGame game = new LeNorvilioGame();
            // Turn 90 degrees right, so forward is +X; then W, W with D, and Z.
            Helpers.Run(game, "490 300\nW\nW D\nZ\n");

            Vector3 position = Camera(game).CameraPosition;
            // W adds 0.1 along +X. W with D also adds 0.1 in all, 0.1/√2 on +X and 0.1/√2 on −Y,
            // so a diagonal is no faster.
            float diagonal = 0.1f / MathF.Sqrt(2);
            Assert.Equal(0.1f + diagonal, position.X, 4);
            Assert.Equal(-diagonal, position.Y, 4);
            Assert.Equal(3.1f, position.Z, 4);
        }

        [Fact]
        public void CameraIsTheServiceAndItsFrustumSeesAheadNotBehind()
        {
            LeNorvilioGame game = new LeNorvilioGame();
            Helpers.Run(game, "\n");

            LeCamera camera = Camera(game);
            // The camera is both the second component and the service.
            Assert.Same(game.Components[1], camera);
            // The first box lies ahead along +Y and the second mirrors it behind, outside the
            // frustum.
            Assert.True(camera.BFrustum.Intersects(new BoundingBox(new Vector3(-1, 10, 2), new Vector3(1, 12, 4))));
            Assert.False(camera.BFrustum.Intersects(new BoundingBox(new Vector3(-1, -12, 2), new Vector3(1, -10, 4))));
        }

        private class GameWithoutTerrainDraw : LeNorvilioGame
        {
            protected override void LoadContent()
            {
                base.LoadContent();
                // Once the terrain stops drawing itself, only the sky dome reaches the device.
                leComponents.Find(component => component is LeTerrain).SetAutoDraw(false);
            }

            public LeComponent Sky => leComponents[0];
        }

        [Fact]
        public void WithTerrainAutoDrawClearedOnlyTheSkyDomeIsDrawn()
        {
            GameWithoutTerrainDraw game = new GameWithoutTerrainDraw();
            // The placeholder dome is one quad, drawn through the sky effect's one pass.
            Assert.Equal(new[] { (1, 2) }, Helpers.Run(game, "\n"));

            // Each clone draws with its own Textured technique, not the original effect's.
            LeComponent sky = game.Sky;
            Model dome = (Model)sky.GetType().GetField("skyDome", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sky);
            Assert.All(dome.Meshes[0].Effects, effect => Assert.Same(effect.Techniques["Textured"], effect.CurrentTechnique));
        }
    }
}
