/*
 * Vertex format carrying position, normal, tangent and one texture coordinate, with its byte size
 * and an element table that tells the graphics device where each value sits in a vertex. The
 * fields are packed in declaration order, so the table's offsets follow their sizes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Custom vertex structure that supports position, normal, tangent, and texture coordinates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VertexPositionNormalTangentTexture
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector3 tangent;
        public Vector2 textureCoordinate;

        public VertexPositionNormalTangentTexture(Vector3 inPosition, Vector3 inNormal, Vector3 inTangent, Vector2 inTexCoord)
        {
            position = inPosition;
            normal = inNormal;
            tangent = inTangent;
            textureCoordinate = inTexCoord;
        }

        /// <summary>
        /// 44 bytes: three Vector3 and one Vector2 make eleven four-byte floats.
        /// </summary>
        public static int SizeInBytes = (3 + 3 + 2 + 3) * 4;
        /// <summary>
        /// Offsets 0, 12, 24 and 36 match position, normal, tangent and texture coordinate in
        /// order.
        /// </summary>
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            // Positions. Both XY positions, and XYZ height. 
            new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),

            // Normals. XYZ normals.
            new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0),

            // Tangents. XYZ tangents.
            new VertexElement(0, sizeof(float) * 6, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Tangent, 0),

            // Texture coordinates.
            new VertexElement(0, sizeof(float) * 9, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0)
        };
    }
}
