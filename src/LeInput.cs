using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// Input service component. It reads the keyboard and mouse once every update, so every
    /// component that updates after it sees the same state in one frame.
    /// </summary>
    public class LeInput : GameComponent, IInput
    {
        private KeyboardState keyboardState;
        public KeyboardState KeyboardState
        {
            get { return keyboardState; }
        }

        private int mousePositionX;
        public int MousePositionX
        {
            get { return mousePositionX; }
        }

        private int mousePositionY;
        public int MousePositionY
        {
            get { return mousePositionY; }
        }

        // Mouse offset of this frame, in pixels; the mouse look camera turns one degree a pixel.
        private Vector2 smoothMousePos;
        public Vector2 SmoothMousePos
        {
            get { return smoothMousePos; }
            set { smoothMousePos = value; }
        }

        public LeInput(Game game)
            : base(game)
        {
            // Register this input in Services, so the cameras find it as IInput.
            game.Services.AddService(typeof(IInput), this);
        }

        public override void Update(GameTime gameTime)
        {
            keyboardState = Keyboard.GetState();

            MouseState mouseState = Mouse.GetState();
            mousePositionX = mouseState.X;
            mousePositionY = mouseState.Y;

            base.Update(gameTime);
        }
    }
}
