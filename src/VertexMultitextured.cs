/*
 * Vertex format for the terrain: position, normal and four blend weights, one per terrain texture,
 * which LeTerrain fills per height-map point and uploads as its vertex buffer.
 */
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, matching the offsets 0, 12 and 24
    /// below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VertexMultitextured
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector4 TexWeights; // Texture weights.
        /// <summary>
        /// 40 bytes, ten floats, used as the vertex stride.
        /// </summary>
        public static int SizeInBytes = (3 + 3 + 4) * 4;
        public static VertexElement[] VertexElements = new VertexElement[]
        { 
            // Positions. Both XY positions, and XYZ height. 
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),

            // Normals. XYZ normals.
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),

            // Texture weights, passed as a texture coordinate.
            new VertexElement(0, sizeof(float) * 6, VertexElementFormat.Vector4, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }
}
