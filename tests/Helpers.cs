using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using leNorvilioGameReloaded;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

// The stand-in's keyboard, mouse and console are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace leNorvilioGameReloaded.Tests
{
    static class Helpers
    {
        /// <summary>Runs the game on these frame lines; the draws and primitives of each frame.</summary>
        public static List<(int Draws, int Primitives)> Run(Game game, string frameLines)
        {
            return Frames(frameLines, game.Run);
        }

        private static List<(int Draws, int Primitives)> Frames(string frameLines, Action run)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(frameLines));
            Console.SetOut(output);
            try { run(); }
            finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
            return Regex.Matches(output.ToString(), @"frame \d+: (\d+) draws, (\d+) primitives")
                .Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
        }

        /// <summary>A terrain loaded from the heightmap asset, as the game loads it.</summary>
        public static LeTerrain LoadTerrain(string heightMapPath, float elevationStrength = 0)
        {
            Game game = new Game();
            LeTerrain terrain = new LeTerrain(game.GraphicsDevice, game.Content);
            terrain.ElevationStrength = elevationStrength;
            terrain.Initialize(heightMapPath, null);
            return terrain;
        }

        /// <summary>
        /// Draws one frame of the terrain from 200 above its middle, looking at the height
        /// targetZ; the primitives drawn.
        /// </summary>
        public static int DrawFromAbove(LeTerrain terrain, float targetZ)
        {
            Vector3 eye = new Vector3(terrain.MapWidth / 2, terrain.MapHeight / 2, 200);
            Vector3 target = new Vector3(eye.X, eye.Y, targetZ);
            Vector3 up = new Vector3(0, 1, 0);
            Matrix view, projection;
            Matrix.CreateLookAt(ref eye, ref target, ref up, out view);
            Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), 4f / 3, 1, 10000, out projection);
            return Frames("", () =>
            {
                terrain.Device.Clear(Color.CornflowerBlue);
                terrain.Draw(new GameTime(), ref view, ref projection, null);
                terrain.Device.Present();
            })[0].Primitives;
        }
    }
}
