// Plain stand-in for the Unity engine (UnityEngine): Mesh, MeshFilter and TextMesh hold what is set on them.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Color[] colors { get; set; }
        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
