using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// The input service: this frame's keyboard and mouse, read by the cameras.
    /// </summary>
    public interface IInput
    {
        KeyboardState KeyboardState { get; }
        int MousePositionX { get; }
        int MousePositionY { get; }
        Vector2 SmoothMousePos { get; set; }
    }
}
