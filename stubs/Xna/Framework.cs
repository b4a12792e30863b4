// Stand-in for the XNA Framework 3.1 (Microsoft.Xna.Framework): only the members this game calls.
// The matrix work is handed on to System.Numerics, whose conventions (row vectors, right-handed
// coordinates, depth 0..1) are XNA's.
using System;
using System.Collections.Generic;
using System.Numerics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NumericsVector3 = System.Numerics.Vector3;
using NumericsVector4 = System.Numerics.Vector4;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        internal Vector3(NumericsVector3 value) : this(value.X, value.Y, value.Z) { }

        internal NumericsVector3 Numerics => new NumericsVector3(X, Y, Z);
        public static Vector3 Zero => new Vector3();

        public float LengthSquared() => Numerics.LengthSquared();
        public void Normalize() => this = new Vector3(NumericsVector3.Normalize(Numerics));
        public static Vector3 Add(Vector3 value1, Vector3 value2) => value1 + value2;
        public static Vector3 Transform(Vector3 position, Matrix matrix) => new Vector3(NumericsVector3.Transform(position.Numerics, matrix.Numerics));

        public static Vector3 operator +(Vector3 value1, Vector3 value2) => new Vector3(value1.Numerics + value2.Numerics);
        public static Vector3 operator -(Vector3 value1, Vector3 value2) => new Vector3(value1.Numerics - value2.Numerics);
        public static Vector3 operator *(Vector3 value, float scaleFactor) => new Vector3(value.Numerics * scaleFactor);
        public static bool operator ==(Vector3 value1, Vector3 value2) => value1.Numerics == value2.Numerics;
        public static bool operator !=(Vector3 value1, Vector3 value2) => value1.Numerics != value2.Numerics;
        public override bool Equals(object obj) => obj is Vector3 other && this == other;
        public override int GetHashCode() => Numerics.GetHashCode();
    }

    public struct Vector4
    {
        public float X, Y, Z, W;
    }

    public struct Matrix
    {
        internal Matrix4x4 Numerics;

        private Matrix(Matrix4x4 value) { Numerics = value; }

        public static Matrix Identity => new Matrix(Matrix4x4.Identity);
        public static Matrix operator *(Matrix matrix1, Matrix matrix2) => new Matrix(matrix1.Numerics * matrix2.Numerics);

        public static Matrix CreateRotationX(float radians) => new Matrix(Matrix4x4.CreateRotationX(radians));
        public static Matrix CreateRotationZ(float radians) => new Matrix(Matrix4x4.CreateRotationZ(radians));
        public static void CreateRotationZ(float radians, out Matrix result) => result = CreateRotationZ(radians);
        public static Matrix CreateScale(float xScale, float yScale, float zScale) => new Matrix(Matrix4x4.CreateScale(xScale, yScale, zScale));
        public static Matrix CreateTranslation(Vector3 position) => new Matrix(Matrix4x4.CreateTranslation(position.Numerics));

        public static void CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance, out Matrix result)
            => result = new Matrix(Matrix4x4.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance));

        public static void CreateLookAt(ref Vector3 cameraPosition, ref Vector3 cameraTarget, ref Vector3 cameraUpVector, out Matrix result)
            => result = new Matrix(Matrix4x4.CreateLookAt(cameraPosition.Numerics, cameraTarget.Numerics, cameraUpVector.Numerics));
    }

    public static class MathHelper
    {
        public static float ToRadians(float degrees) => degrees * MathF.PI / 180f;
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float value1, float value2, float amount) => value1 + (value2 - value1) * amount;
    }

    public struct BoundingBox
    {
        public Vector3 Min, Max;

        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }
    }

    public class BoundingFrustum
    {
        private readonly Plane[] planes;

        /// <summary>
        /// The near, far, left, right, bottom and top planes, taken from the columns of view ×
        /// projection: a point is inside where it is on the positive side of all six.
        /// </summary>
        public BoundingFrustum(Matrix value)
        {
            Matrix4x4 m = value.Numerics;
            NumericsVector4 x = new NumericsVector4(m.M11, m.M21, m.M31, m.M41), y = new NumericsVector4(m.M12, m.M22, m.M32, m.M42);
            NumericsVector4 z = new NumericsVector4(m.M13, m.M23, m.M33, m.M43), w = new NumericsVector4(m.M14, m.M24, m.M34, m.M44);
            planes = new[] { new Plane(z), new Plane(w - z), new Plane(w + x), new Plane(w - x), new Plane(w + y), new Plane(w - y) };
        }

        /// <summary>
        /// False when the box lies wholly behind one plane: even its corner farthest along that
        /// plane's normal is outside.
        /// </summary>
        public bool Intersects(BoundingBox box)
        {
            foreach (Plane plane in planes)
            {
                NumericsVector3 corner = new NumericsVector3(plane.Normal.X >= 0 ? box.Max.X : box.Min.X,
                    plane.Normal.Y >= 0 ? box.Max.Y : box.Min.Y, plane.Normal.Z >= 0 ? box.Max.Z : box.Min.Z);
                if (Plane.DotCoordinate(plane, corner) < 0)
                    return false;
            }
            return true;
        }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public class GameWindow
    {
        /// <summary>
        /// The client area is always 800 × 600 in this stub, while XNA reports the window's actual
        /// size.
        /// </summary>
        public Rectangle ClientBounds => new Rectangle(0, 0, 800, 600);
    }

    /// <summary>
    /// This stub's game time carries no values, unlike XNA's, which gives elapsed and total time.
    /// </summary>
    public class GameTime
    {
    }

    public class GameServiceContainer
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>Throws when a service of that type is already there.</summary>
        public void AddService(Type type, object provider) => services.Add(type, provider);
        public object GetService(Type type) => services.GetValueOrDefault(type);
    }

    public class GameComponent
    {
        public Game Game { get; }

        public GameComponent(Game game) { Game = game; }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
    }

    /// <summary>The stand-in's device belongs to the game itself; the manager only stands for it.</summary>
    public class GraphicsDeviceManager
    {
        /// <summary>
        /// This stub ignores the game, while XNA's manager registers itself among the game's
        /// services and creates the device.
        /// </summary>
        public GraphicsDeviceManager(Game game) { }
    }

    public class Game
    {
        public GameServiceContainer Services { get; } = new GameServiceContainer();
        public List<GameComponent> Components { get; } = new List<GameComponent>();
        public GameWindow Window { get; } = new GameWindow();
        public GraphicsDevice GraphicsDevice { get; } = new GraphicsDevice();
        public ContentManager Content { get; }

        public Game() { Content = new ContentManager(GraphicsDevice); }

        /// <summary>
        /// One frame a line of standard input, until its end: the names of the keys held, then
        /// optionally the mouse position as two whole numbers ("W D 420 300"). A line without a
        /// position leaves the mouse where it was.
        /// </summary>
        public void Run()
        {
            Initialize();
            GameTime gameTime = new GameTime();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 2 && int.TryParse(words[^2], out int x) && int.TryParse(words[^1], out int y))
                {
                    Mouse.SetPosition(x, y);
                    words = words[..^2];
                }
                Keyboard.State = new KeyboardState(words);

                Update(gameTime);
                Draw(gameTime);
                GraphicsDevice.Present();
            }
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in Components)
                component.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            // Every component is updated in list order here, while XNA updates only enabled
            // components, sorted by UpdateOrder.
            foreach (GameComponent component in Components)
                component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime) { }
    }
}
