using Microsoft.Xna.Framework;

namespace leNorvilioGameReloaded
{
    /// <summary>
    /// The camera service: the game reads the view and projection it draws with through it.
    /// </summary>
    public interface ICamera
    {
        Matrix View { get; }
        Matrix Projection { get; }
    }
}
