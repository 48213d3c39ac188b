/// <summary> Only for Unity. Offers Gizmos (helpers to visualize) that are not normally visible. This functionality requires a certain project set up to be compatible with Unity.</summary>
namespace ExitGames.Client.GUI
{
#pragma warning disable 1591

    /// <summary>
    /// Wire shapes draw outlines only, while Sphere and Cube are drawn filled.
    /// </summary>
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
#pragma warning restore 1591
}
