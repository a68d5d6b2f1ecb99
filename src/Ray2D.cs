/// <summary>
/// The fish under the touch point, null when there is none. As a global class it hides
/// UnityEngine.Ray2D, which nothing here uses.
/// </summary>
public static class Ray2D
{
    public static FishControl collisionFish;
}
