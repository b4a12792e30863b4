/*
 * Checks that a look straight down from 200 above each map's middle draws exactly two triangles
 * per grid cell, and that a look up towards height 400 draws none.
 */
using Xunit;

namespace leNorvilioGameReloaded.Tests
{
    public class LeQuadTreeTests
    {
        [Fact]
        public void QuadTreeDrawsEveryTriangleInViewOnceAndNoneFacingAway()
        {
            foreach (string heightMap in new[] { "./Content/Data/Textures/heightmap", "./Data/ramp" })
            {
                LeTerrain terrain = Helpers.LoadTerrain(heightMap);
                Assert.Equal(2 * (terrain.MapWidth - 1) * (terrain.MapHeight - 1), Helpers.DrawFromAbove(terrain, 0));
                Assert.Equal(0, Helpers.DrawFromAbove(terrain, 400));
            }
        }
    }
}
