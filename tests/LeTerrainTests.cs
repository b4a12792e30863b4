/*
 * Loads small heightmaps and checks their height range, texture weights, smoothing, and point
 * queries for height, bounds and normals.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace leNorvilioGameReloaded.Tests
{
    public class LeTerrainTests
    {
        // ramp: 40 × 3 texels of red 6x + 3y, so the height is (0.3x + 0.15y) · ElevationStrength / 12.
        private const string Ramp = "./Data/ramp";

        [Fact]
        public void HeightsRunFromZeroToElevationStrengthAndWeightsSumToOne()
        {
            // With ElevationStrength left at 0, the ramp's heights still span 0 to 12.
            float[] unset = Helpers.LoadTerrain(Ramp).HeightData.Cast<float>().ToArray();
            Assert.Equal(0f, unset.Min());
            Assert.Equal(12f, unset.Max());
            Assert.All(Helpers.LoadTerrain("./Data/flat").HeightData.Cast<float>(), height => Assert.Equal(0f, height));

            LeTerrain terrain = Helpers.LoadTerrain(Ramp, 30);
            Assert.Equal(30f, terrain.HeightData.Cast<float>().Max());
            // Drawing one frame leaves the terrain's vertex buffer bound at stream 0, which is
            // read back below.
            Helpers.DrawFromAbove(terrain, 0);
            VertexMultitextured[] vertices = new VertexMultitextured[terrain.MapWidth * terrain.MapHeight];
            terrain.Device.Vertices[0].VertexBuffer.GetData(vertices);
            // The four texture weights of every vertex must sum to 1 to 5 decimal places.
            Assert.All(vertices, vertex => Assert.Equal(1f, vertex.TexWeights.X + vertex.TexWeights.Y + vertex.TexWeights.Z + vertex.TexWeights.W, 5));
        }

        [Fact]
        public void SmoothingLowersALoneSpikeAndKeepsAFlatMapFlat()
        {
            LeTerrain spike = Helpers.LoadTerrain("./Data/spike");
            spike.smoothTerrain(0.5f, 1);
            // The spike cell (2,2) must end below 12 after smoothing.
            Assert.True(spike.HeightData[2, 2] < 12f);

            LeTerrain flat = Helpers.LoadTerrain("./Data/flat");
            flat.smoothTerrain(0.5f, 3);
            Assert.All(flat.HeightData.Cast<float>(), height => Assert.Equal(0f, height));
        }

        [Fact]
        public void QueriesBlendHeightsKeepToTheMapAndGiveUnitNormalsLeaningDownhill()
        {
            LeTerrain terrain = Helpers.LoadTerrain(Ramp);

            // The ramp is a plane, so blending gives the exact height: 0.3·3.25 + 0.15·1.75 =
            // 0.975 + 0.2625 = 1.2375.
            Assert.Equal(0.3f * 3.25f + 0.15f * 1.75f, terrain.GetTerrainHeight(3.25f, 1.75f), 4);

            Assert.True(terrain.IsAboveTerrain(39f, 2f));
            // By the ramp comment the map is 40 × 3, so x 39.5 lies past the last column (39) and
            // y 2.5 past the last row (2).
            Assert.False(terrain.IsAboveTerrain(39.5f, 1f));
            Assert.False(terrain.IsAboveTerrain(1f, 2.5f));
            Assert.False(terrain.IsAboveTerrain(-0.1f, 1f));
            Assert.False(terrain.IsAboveTerrain(1f, -0.1f));

            for (int x = 0; x < terrain.MapWidth - 1; x++)
            {
                for (int y = 0; y < terrain.MapHeight - 1; y++)
                {
                    // Cell centres are sampled; heights rise with x and y, so every unit normal
                    // must lean towards negative X and Y.
                    Vector3 normal = terrain.GetNormal(x + 0.5f, y + 0.5f);
                    Assert.Equal(1f, normal.LengthSquared(), 4);
                    Assert.True(normal.X < 0 && normal.Y < 0);
                }
            }
        }
    }
}
