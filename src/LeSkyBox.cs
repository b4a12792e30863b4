/*
 * Draws a textured sky dome that follows the camera. The constructor loads the sky effect,
 * Initialize loads the dome model and swaps its materials for copies of that effect, and Draw,
 * which needs Initialize to have run first, sets each copy's parameters and draws the meshes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace leNorvilioGameReloaded
{
    class LeSkyBox : LeComponent
    {
        private GraphicsDevice device;
        private ContentManager content;
        
        private Effect effect;

        private Model skyDome;
        private Texture2D skyDomeTexture;

        public LeSkyBox(GraphicsDevice inDevice, ContentManager inContent)
        {
            device = inDevice;
            content = inContent;

            effect = content.Load<Effect>("./Content/Data/Effects/LeNorvilioSky");
        }

        public void Initialize()
        {
            skyDome = content.Load<Model>("./Content/Data/Models/Sky/dome");

            // Get skyDomeTexture.
            foreach (ModelMesh mesh in skyDome.Meshes)
            {
                // The texture must be read here, before the swap below, while the mesh effects are
                // still BasicEffect; with several effects the last one's texture is kept.
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    skyDomeTexture = currentEffect.Texture;
                }
            }

            // Set effects.
            foreach (ModelMesh mesh in skyDome.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    part.Effect = effect.Clone(device);
                }
            }
        }

        public override void Draw(GameTime gameTime, ref Matrix ViewMatrix, ref Matrix ProjectionMatrix, LeCamera camera)
        {
            foreach (ModelMesh mesh in skyDome.Meshes)
            {
                foreach (Effect currentEffect in mesh.Effects)
                {
                    currentEffect.CurrentTechnique = currentEffect.Techniques["Textured"];

                    // Centring the 750-times scaled dome on the camera, lowered 200 on Z, keeps it
                    // around the viewer: a camera at (10, 20, 3) puts its origin at (10, 20,
                    // -197).
                    Matrix worldMatrix = Matrix.CreateScale(750.0f, 750.0f, 750.0f) * Matrix.CreateTranslation(camera.CameraPosition - new Vector3(0f, 0f, 200f));
                    currentEffect.Parameters["xWorld"].SetValue(worldMatrix);
                    currentEffect.Parameters["xView"].SetValue(ViewMatrix);
                    currentEffect.Parameters["xProjection"].SetValue(ProjectionMatrix);
                    currentEffect.Parameters["xTexture"].SetValue(skyDomeTexture);
                }

                mesh.Draw();
            }
        }
    }
}
