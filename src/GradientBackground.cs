/*
 * On Awake, replaces the attached mesh with one quad whose top two vertices take topColor and
 * bottom two take bottomColor, and gives the renderer a new material built from Shader.
 */
using UnityEngine;

public class GradientBackground : MonoBehaviour
{
    public Shader Shader;
    public Color topColor = Color.blue;
    public Color bottomColor = Color.white;
    public int gradientLayer = 7;

    void Awake()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] {     new Vector3(-3, 6, 1), new Vector3(3, 6, 1) ,new Vector3(-3, -6, 1), new Vector3(3, -6, 1) };

        mesh.colors = new Color[] { topColor, topColor, bottomColor, bottomColor };

        // Two triangles, 0-1-2 and 1-3-2, share the 1-2 diagonal to cover the 6 by 12 quad.
        mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };

        Material material = new Material(Shader);

        MeshFilter quad = (MeshFilter)GetComponent(typeof(MeshFilter));

        quad.mesh = mesh;
        Renderer renderer = GetComponent<Renderer>();
        renderer.material = material;
    }
}
