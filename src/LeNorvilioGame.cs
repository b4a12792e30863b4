using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// The game: input and camera as game components, the sky and the terrain as LeComponents.
    /// </summary>
    public class LeNorvilioGame : Game
    {
        private GraphicsDeviceManager graphics;

        // Updated and drawn in this order, each while its own flag is set.
        protected List<LeComponent> leComponents = new List<LeComponent>();

        public LeNorvilioGame()
        {
            graphics = new GraphicsDeviceManager(this);

            // The input service comes first: the camera looks it up when it is constructed, and
            // input updates before the camera every frame.
            Components.Add(new LeInput(this));
            Components.Add(new LeFirstPersonCamera(this));
        }

        protected override void LoadContent()
        {
            LeSkyBox skyBox = new LeSkyBox(GraphicsDevice, Content);
            skyBox.Initialize();
            leComponents.Add(skyBox);

            // LeTerrain doesn't read a terrain map.
            LeTerrain terrain = new LeTerrain(GraphicsDevice, Content);
            terrain.Initialize("./Content/Data/Textures/heightmap", null);
            leComponents.Add(terrain);
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            foreach (LeComponent component in leComponents)
            {
                if (component.autoUpdate)
                    component.Update(gameTime);
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            ICamera camera = (ICamera)Services.GetService(typeof(ICamera));
            Matrix view = camera.View;
            Matrix projection = camera.Projection;

            foreach (LeComponent component in leComponents)
            {
                if (component.autoDraw)
                    component.Draw(gameTime, ref view, ref projection, (LeCamera)camera);
            }

            base.Draw(gameTime);
        }
    }
}
