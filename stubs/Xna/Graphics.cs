// Stand-in for the XNA Framework 3.1 (Microsoft.Xna.Framework.Graphics): only the members this game
// calls. The device draws nothing: it counts the draw calls and primitives from Clear to Present,
// and Present prints them as one line a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;

        public static Color CornflowerBlue => new Color { R = 100, G = 149, B = 237, A = 255 };
    }

    public class Texture2D
    {
        private readonly byte[] pixels;

        public int Width { get; }
        public int Height { get; }

        /// <summary>The pixels are RGBA, four bytes a texel, row by row.</summary>
        internal Texture2D(int width, int height, byte[] pixels) { Width = width; Height = height; this.pixels = pixels; }

        public void GetData<T>(T[] data) where T : struct => MemoryMarshal.Cast<byte, T>(pixels).CopyTo(data);
    }

    public enum BufferUsage { None, WriteOnly }

    public class VertexBuffer
    {
        private Array vertices;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage) { }

        public void SetData<T>(T[] data) where T : struct => vertices = (T[])data.Clone();
        public void GetData<T>(T[] data) where T : struct => Array.Copy(vertices, data, data.Length);
    }

    public class IndexBuffer
    {
        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage) { }

        /// <summary>
        /// This stub drops the indices, unlike XNA, which stores them for drawing.
        /// </summary>
        public void SetData<T>(T[] data) where T : struct { }
    }

    public enum VertexElementFormat { Vector2, Vector3, Vector4 }
    public enum VertexElementMethod { Default }
    public enum VertexElementUsage { Position, Normal, Tangent, TextureCoordinate }

    public struct VertexElement
    {
        public short Offset;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            Offset = offset;
        }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public enum PrimitiveType { TriangleList }

    public class VertexStream
    {
        public VertexBuffer VertexBuffer { get; private set; }

        public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride) => VertexBuffer = vertexBuffer;
    }

    public class GraphicsDevice
    {
        private int frame, draws, primitives;

        public VertexStream[] Vertices { get; } = { new VertexStream() };
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }

        public void Clear(Color color) { draws = 0; primitives = 0; }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            draws++;
            primitives += primitiveCount;
        }

        public void Present() => Console.WriteLine($"frame {++frame}: {draws} draws, {primitives} primitives");
    }

    public class EffectPass
    {
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public List<EffectPass> Passes { get; } = new List<EffectPass>();
    }

    public class EffectParameter
    {
        /// <summary>
        /// Values are ignored in this stub, while XNA stores them on the effect for the next draw.
        /// </summary>
        public void SetValue(Matrix value) { }
        public void SetValue(Texture2D value) { }
    }

    /// <summary>As in XNA, a name that the effect doesn't declare gives null.</summary>
    public class EffectCollection<T> : Dictionary<string, T> where T : class
    {
        public new T this[string name] => TryGetValue(name, out T value) ? value : null;
    }

    public class Effect
    {
        private readonly string code;

        public GraphicsDevice GraphicsDevice { get; }
        public EffectTechnique CurrentTechnique { get; set; }
        public EffectCollection<EffectTechnique> Techniques { get; } = new EffectCollection<EffectTechnique>();
        public EffectCollection<EffectParameter> Parameters { get; } = new EffectCollection<EffectParameter>();

        /// <summary>
        /// The techniques, each technique's passes and the parameters declared at the top level
        /// ("float4x4 xWorld;"), read from the .fx text. The first technique is the current one.
        /// </summary>
        internal Effect(GraphicsDevice graphicsDevice, string code)
        {
            GraphicsDevice = graphicsDevice;
            this.code = code;
            foreach (Match parameter in Regex.Matches(code, @"^\w+\s+(\w+)\s*;", RegexOptions.Multiline))
                Parameters.Add(parameter.Groups[1].Value, new EffectParameter());
            foreach (string technique in Regex.Split(code, @"\btechnique\s+").Skip(1))
            {
                EffectTechnique effectTechnique = new EffectTechnique();
                foreach (Match pass in Regex.Matches(technique, @"\bpass\s+\w+"))
                    effectTechnique.Passes.Add(new EffectPass());
                Techniques.Add(Regex.Match(technique, @"^\w+").Value, effectTechnique);
            }
            CurrentTechnique = Techniques.Values.FirstOrDefault();
        }

        public Effect Clone(GraphicsDevice device) => new Effect(device, code);
        public void Begin() { }
        public void End() { }
    }

    public class BasicEffect : Effect
    {
        public Texture2D Texture { get; set; }

        /// <summary>
        /// Built from empty code, this stub's basic effect has no techniques, so CurrentTechnique
        /// is null; XNA's BasicEffect comes with its own technique.
        /// </summary>
        internal BasicEffect(GraphicsDevice graphicsDevice) : base(graphicsDevice, "") { }
    }

    public class ModelMeshPart
    {
        public Effect Effect { get; set; }
    }

    public class ModelMesh
    {
        public List<ModelMeshPart> MeshParts { get; } = new List<ModelMeshPart>();
        public IEnumerable<Effect> Effects => MeshParts.Select(part => part.Effect);

        /// <summary>
        /// Draws each part through its effect's current technique. The placeholder's only part is
        /// a quad: four vertices, two triangles.
        /// </summary>
        public void Draw()
        {
            foreach (ModelMeshPart part in MeshParts)
            {
                part.Effect.Begin();
                foreach (EffectPass pass in part.Effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    part.Effect.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 4, 0, 2);
                    pass.End();
                }
                part.Effect.End();
            }
        }
    }

    public class Model
    {
        public List<ModelMesh> Meshes { get; } = new List<ModelMesh>();
    }
}
