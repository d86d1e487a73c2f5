/// <summary>
/// Mesh a panoramic video is drawn on.
/// </summary>
public enum ModelMode
{
    CM_SPHERE,
    CM_OCTAHEDRON,
}
