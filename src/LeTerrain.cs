using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Heightmap terrain. Heights are indexed [x, y], vertex arrays are stored row-major as x + y *
    /// mapWidth, and Z is height.
    /// </summary>
    public class LeTerrain : LeComponent
    {
        private GraphicsDevice device;
        public GraphicsDevice Device
        {
            get { return device; }
            set { device = value; }
        }

        private ContentManager content;
        public ContentManager Content
        {
            get { return content; }
            set { content = value; }
        }

        private BoundingFrustum cameraFrustum;
        public BoundingFrustum CameraFrustum
        {
            get { return cameraFrustum; }
        }

        private int mapWidth;
        public int MapWidth
        {
            get { return mapWidth; }
        }

        private int mapHeight;
        public int MapHeight
        {
            get { return mapHeight; }
        }

        private float elevationStrength;
        public float ElevationStrength
        {
            get { return elevationStrength; }
            set { elevationStrength = value; }
        }

        private float[,] heightData;
        public float[,] HeightData
        {
            get { return heightData; }
        }

        private Texture2D heightMap;
        private Texture2D[] terrainTextures;
        public Texture2D[] TerrainTextures
        {
            get { return terrainTextures; }
        }

        private LeQuadTree quadTreeRoot;
        private Vector3[] TerrainNormals;

        private VertexBuffer terrainVertexBuffer;
        private VertexDeclaration terrainVertexDeclaration;

        // Default shader for terrain rendering.
        private Effect effect;
        public Effect GetEffect
        {
            get { return effect; }
        }
        
        public LeTerrain(GraphicsDevice inDevice, ContentManager inContent)
        {
            device = inDevice;
            content = inContent;

            effect = content.Load<Effect>("./Content/Data/Effects/LeNorvilioTerrain");
            terrainVertexDeclaration = new VertexDeclaration(device, VertexMultitextured.VertexElements);
        }

        /// <summary>
        /// Order matters here. Heights must be loaded before vertices are built, and the quadtree
        /// is built last from the finished terrain.
        /// </summary>
        public void Initialize(string heightMapPath, string terrainMapPath)
        {
            // Height map.
            heightMap = content.Load<Texture2D>(heightMapPath);

            // Array of terrain textures.
            terrainTextures = new Texture2D[4];
            terrainTextures[0] = content.Load<Texture2D>("./Content/Data/Textures/sand");
            terrainTextures[1] = content.Load<Texture2D>("./Content/Data/Textures/grass");
            terrainTextures[2] = content.Load<Texture2D>("./Content/Data/Textures/rock");
            terrainTextures[3] = content.Load<Texture2D>("./Content/Data/Textures/snow");

            LoadHeight();
            SetUpMultiTexturedTerrainVertices();

            // Setup quadtree.
            quadTreeRoot = new LeQuadTree(this);
        }

        /// <summary>
        /// Load height data from a greyscale image, storing it's pixel data in the "heightData" variable.
        /// </summary>
        public void LoadHeight()
        {
            // Lowest and highest red values, starting from the opposite ends.
            float min = 1000;
            float max = 0;

            // Store map width and height.
            mapWidth = heightMap.Width;
            mapHeight = heightMap.Height;

            // Create array in the same size as textures and map each texels value.
            Color[] heightMapColors = new Color[mapWidth * mapHeight];
            // GetData requires the array length to equal the texel count, which is width * height.
            heightMap.GetData<Color>(heightMapColors);

            // Initialise the terrain's height array.
            heightData = new float[mapWidth, mapHeight];

            // Strength of terrain elevation based upon the red values.
            if (ElevationStrength == 0)
                ElevationStrength = 12;
            
            // Find MIN and MAX height values.
            for (int x = 0; x < MapWidth; x++)
            {
                for (int y = 0; y < MapHeight; y++)
                {
                    heightData[x, y] = heightMapColors[x + y * MapWidth].R;

                    // MIN and MAX.
                    if (heightData[x, y] < min) min = HeightData[x, y];
                    if (heightData[x, y] > max) max = HeightData[x, y];
                }
            }

            // Change floating (float) point values to fit the range.
            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < mapHeight; y++)
                {
                    // This normalizes red values to 0..ElevationStrength. For example, with values
                    // from 10 to 210 and strength 12, a value of 110 becomes 100/200*12 = 6. A
                    // flat map has no range and is height 0.
                    heightData[x, y] = min == max ? 0 : (heightData[x, y] - min) / (max - min) * ElevationStrength;
                }
            }
        }

        /// <summary>
        /// Smoothen the terrain
        /// </summary>
        public void smoothTerrain(float smoothFactor, int smoothPasses)
        {
            for (int i = 0; i < smoothPasses; i++)
            {
                for (int x = 1; x < mapWidth; x++)
                {
                    for (int y = 0; y < mapHeight; y++)
                    {
                        heightData[x, y] = heightData[x - 1, y] * (1 - smoothFactor) + heightData[x, y] * smoothFactor;
                    }
                }

                for (int x = mapWidth - 2; x >= 0; x--)
                {
                    for (int y = 0; y < mapHeight; y++)
                    {
                        heightData[x, y] = heightData[x + 1, y] * (1 - smoothFactor) + heightData[x, y] * smoothFactor;
                    }
                }
                for (int x = 0; x < mapWidth; x++)
                {
                    for (int y = 1; y < mapHeight; y++)
                    {
                        heightData[x, y] = heightData[x, y - 1] * (1 - smoothFactor) + heightData[x, y] * smoothFactor;
                    }
                }

                for (int x = 0; x < mapWidth; x++)
                {
                    for (int y = mapHeight - 2; y >= 0; y--)
                    {
                        heightData[x, y] = heightData[x, y + 1] * (1 - smoothFactor) + heightData[x, y] * smoothFactor;
                    }
                }
            }
        }

        public void SetUpMultiTexturedTerrainVertices()
        {
            // Create terrain size array.
            VertexMultitextured[] terrain = new VertexMultitextured[mapWidth * mapHeight];
            TerrainNormals = new Vector3[mapWidth * mapHeight];

            // Load vertex data.
            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < mapHeight; y++)
                {
                    // Assign height data to position and heights.
                    terrain[x + y * mapWidth].Position = new Vector3(x, y, heightData[x, y]);

                    // Clamp overlap of textures below the previous texture's value.
                    terrain[x + y * mapWidth].TexWeights.X = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 0) / 8.0f, 0, 1);

                    terrain[x + y * mapWidth].TexWeights.Y = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 12) / 6.0f, 0, 1);

                    terrain[x + y * mapWidth].TexWeights.Z = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 20) / 6.0f, 0, 1);

                    terrain[x + y * mapWidth].TexWeights.W = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - 30) / 6.0f, 0, 1);

                    // Calculate total weight.
                    float totalWeight = terrain[x + y * mapWidth].TexWeights.X;
                    totalWeight += terrain[x + y * mapWidth].TexWeights.Y;
                    totalWeight += terrain[x + y * mapWidth].TexWeights.Z;
                    totalWeight += terrain[x + y * mapWidth].TexWeights.W;

                    // Divide weights by total to obtain a value between 0 and 1 for blending.
                    terrain[x + y * mapWidth].TexWeights.X /= totalWeight;
                    terrain[x + y * mapWidth].TexWeights.Y /= totalWeight;
                    terrain[x + y * mapWidth].TexWeights.Z /= totalWeight;
                    terrain[x + y * mapWidth].TexWeights.W /= totalWeight;
                }
            }

            // Calculate normals. A neighbour off the map is taken as the vertex itself.
            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < mapHeight; y++)
                {
                    int left = Math.Max(x - 1, 0), right = Math.Min(x + 1, mapWidth - 1);
                    int down = Math.Max(y - 1, 0), up = Math.Min(y + 1, mapHeight - 1);

                    // Temporary vectors.
                    Vector3 vectorA = new Vector3((terrain[left + y * mapWidth].Position.Z - terrain[right + y * mapWidth].Position.Z) / 2, 0, 1);
                    Vector3 vectorB = new Vector3(0, (terrain[x + down * mapWidth].Position.Z - terrain[x + up * mapWidth].Position.Z) / 2, 1);

                    terrain[x + y * mapWidth].Normal = vectorA + vectorB;
                    terrain[x + y * mapWidth].Normal.Normalize();
                    TerrainNormals[x + y * mapWidth] = terrain[x + y * mapWidth].Normal;
                }
            }

            terrainVertexBuffer = new VertexBuffer(device, VertexMultitextured.SizeInBytes * mapWidth * mapHeight, BufferUsage.WriteOnly);
            terrainVertexBuffer.SetData(terrain);
        }

        public float GetTerrainHeight(float posX, float posY)
        {
            int posInTileX = (int)posX;
            // The index is clamped to mapWidth - 2 so that index + 1 stays in bounds. Outside the
            // map, the result is extrapolated from the edge cell. The map needs at least 2 texels
            // in each direction.
            if (posInTileX > mapWidth - 2) posInTileX = mapWidth - 2;
            else if (posInTileX < 0) posInTileX = 0;

            int posInTileY = (int)posY;
            if (posInTileY > mapHeight - 2) posInTileY = mapHeight - 2;
            else if (posInTileY < 0) posInTileY = 0;

            // Interpolate between terrains 4 angle's to find the height.
            float x1 = MathHelper.Lerp(heightData[posInTileX, posInTileY], heightData[posInTileX + 1, posInTileY], posX - posInTileX);
            float x2 = MathHelper.Lerp(heightData[posInTileX, posInTileY + 1], heightData[posInTileX + 1, posInTileY + 1], posX - posInTileX);

            // Bilinear interpolation: first along x on both rows, then between the rows along y.
            return MathHelper.Lerp(x1, x2, posY - posInTileY);
        }

        public bool IsAboveTerrain(float posX, float posY)
        {
            // The bounds are inclusive up to the last vertex, at mapWidth - 1 and mapHeight - 1.
            if (posX > mapWidth - 1) { return false; }
            else if (posX < 0) { return false; }
            else if (posY > mapHeight - 1) { return false; }
            else if (posY < 0) { return false; }
            else { return true; }
        }

        public Vector3 GetNormal(float posX, float posY)
        {
            int posInTileX = (int)posX;
            if (posInTileX > mapWidth - 2) posInTileX = mapWidth - 2;
            else if (posInTileX < 0) posInTileX = 0;

            int posInTileY = (int)posY;
            if (posInTileY > mapHeight - 2) posInTileY = mapHeight - 2;
            else if (posInTileY < 0) posInTileY = 0;

            // This returns the normal of the cell's lower corner without interpolation.
            return TerrainNormals[posInTileX + posInTileY * mapWidth];
        }

        public override void Draw(GameTime gameTime, ref Matrix ViewMatrix, ref Matrix ProjectionMatrix, LeCamera camera)
        {       
            Device.Vertices[0].SetSource(terrainVertexBuffer, 0, VertexMultitextured.SizeInBytes);
            Device.VertexDeclaration = terrainVertexDeclaration;
            
            // Store camera frustum, for culling quadtree nodes in the next phase.
            cameraFrustum = new BoundingFrustum(ViewMatrix * ProjectionMatrix);

            // Recursive call to loop through all nodes of the quad tree.
            quadTreeRoot.Draw(gameTime, ref ViewMatrix, ref ProjectionMatrix, cameraFrustum);
        }
    }
}
