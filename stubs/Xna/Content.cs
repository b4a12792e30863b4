// Stand-in for the XNA Framework 3.1 (Microsoft.Xna.Framework.Content): assets are read from their
// source files, not from compiled .xnb files.
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using StbImageSharp;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private readonly GraphicsDevice graphicsDevice;

        public string RootDirectory { get; set; } = "";

        internal ContentManager(GraphicsDevice graphicsDevice) { this.graphicsDevice = graphicsDevice; }

        /// <summary>
        /// The asset is the file of that name, with any extension, under the program's folder and
        /// RootDirectory: an effect is its .fx text, a texture its image, and a model a blank
        /// placeholder, its image made one mesh of one part with a BasicEffect that has the image
        /// as Texture.
        /// </summary>
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
            string file = Directory.GetFiles(Path.GetDirectoryName(path), Path.GetFileName(path) + ".*").FirstOrDefault()
                ?? throw new FileNotFoundException("No content file for " + assetName, path);
            if (typeof(T) == typeof(Effect))
                return (T)(object)new Effect(graphicsDevice, File.ReadAllText(file));

            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            Texture2D texture = new Texture2D(image.Width, image.Height, image.Data);
            if (typeof(T) == typeof(Texture2D))
                return (T)(object)texture;

            ModelMesh mesh = new ModelMesh();
            mesh.MeshParts.Add(new ModelMeshPart { Effect = new BasicEffect(graphicsDevice) { Texture = texture } });
            Model model = new Model();
            model.Meshes.Add(mesh);
            return (T)(object)model;
        }
    }
}
