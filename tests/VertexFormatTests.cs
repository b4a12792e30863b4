/*
 * Checks that each vertex type's element offsets and declared byte size match the struct's
 * marshalled layout.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace leNorvilioGameReloaded.Tests
{
    public class VertexFormatTests
    {
        private static void AssertMatches(Type vertex, VertexElement[] elements, int sizeInBytes)
        {
            // Offsets of the public instance fields, in the order reflection returns them, are
            // compared one to one with the element offsets.
            var fieldOffsets = vertex.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(field => (int)Marshal.OffsetOf(vertex, field.Name));
            Assert.Equal(fieldOffsets, elements.Select(element => (int)element.Offset));
            // The declared SizeInBytes must equal the marshalled struct size.
            Assert.Equal(Marshal.SizeOf(vertex), sizeInBytes);
        }

        [Fact]
        public void VertexElementsAndSizesMatchTheStructLayouts()
        {
            AssertMatches(typeof(VertexMultitextured), VertexMultitextured.VertexElements, VertexMultitextured.SizeInBytes);
            AssertMatches(typeof(VertexPositionNormalTangentTexture), VertexPositionNormalTangentTexture.VertexElements, VertexPositionNormalTangentTexture.SizeInBytes);
        }
    }
}
