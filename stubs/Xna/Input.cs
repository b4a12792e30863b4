// Stand-in for the XNA Framework 3.1 (Microsoft.Xna.Framework.Input): the state of the keyboard and
// the mouse is the one Game.Run read from the current frame's line of standard input.
using System;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys { A = 65, D = 68, S = 83, W = 87, X = 88, Z = 90 }

    public struct KeyboardState
    {
        private readonly string[] keyNames;

        internal KeyboardState(string[] keyNames) { this.keyNames = keyNames; }

        public bool IsKeyDown(Keys key) => keyNames != null && Array.IndexOf(keyNames, key.ToString()) >= 0;
    }

    public static class Keyboard
    {
        internal static KeyboardState State;

        public static KeyboardState GetState() => State;
    }

    public struct MouseState
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
    }

    public static class Mouse
    {
        private static MouseState state;

        public static MouseState GetState() => state;
        public static void SetPosition(int x, int y) => state = new MouseState { X = x, Y = y };
    }
}
