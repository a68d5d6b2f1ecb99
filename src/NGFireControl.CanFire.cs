public partial class NGFireControl
{
    /// <summary>
    /// Starts true, so this control may fire until something clears the flag.
    /// </summary>
    bool mCanFire = true;
}
