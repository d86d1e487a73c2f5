/*
 * Builds a 30-vertex mesh of ten triangles for the octahedron screen; Cinema3DScreenLR uses it
 * with up and vp both 1. Each triangle has its own three vertices and UVs. The first five
 * triangles use the lower band of the texture, v from 0 to 0.5, and the last five the upper band,
 * 0.5 to 1. u steps through 0, 0.25, 0.5, 0.75 and 1, scaled by up and then mirrored.
 */
using UnityEngine;

namespace RallaLia.UI
{
    public class Octahedron
    {
        const float GEN2 = 1.414214f;
        float up = 0;
        float vp = 0;

        MeshRenderer render = null;

        public Octahedron(float up, float vp)
        {
            this.up = up;
            this.vp = vp;
        }

        public Mesh Build()
        {
            Vector3[] vertices = new Vector3[]{
            new Vector3(0, GEN2 * 1.005f, -0.005f), new Vector3(0, -0.005f* GEN2, 1.005f), new Vector3(-1.01f, -0.005f* GEN2, 1.005f),
        	new Vector3(-1.005f, 0.005f * GEN2,-1.01f),new Vector3(-1.005f, 0.005f * GEN2, 1.01f), new Vector3(0.005f, -GEN2 * 1.005f, 0),

        	new Vector3(0, GEN2 * 1.005f, 0.005f),new Vector3(-1.01f, -0.005f * GEN2, -1.005f), new Vector3(1.01f, -0.005f * GEN2, -1.005f),
        	new Vector3(1.005f, 0.005f * GEN2, 1.01f),new Vector3(1.005f, 0.005f * GEN2, -1.01f), new Vector3(-0.005f, -GEN2 * 1.005f, 0),//11

            new Vector3(0, GEN2 * 1.005f, -0.005f),new Vector3(1.01f, -0.005f * GEN2, 1.005f),new Vector3(0, -0.005f * GEN2, 1.005f),
            new Vector3(-1.01f, 0.005f * GEN2, 1.005f),new Vector3(0, 0.005f * GEN2, 1.005f), new Vector3(0, -GEN2 * 1.005f, -0.005f),//17

            new Vector3(0.005f, GEN2 * 1.005f, 0),new Vector3(-1.005f, -0.005f * GEN2, 1.01f), new Vector3(-1.005f, -0.005f * GEN2, -1.01f),
            new Vector3(1.01f, 0.005f * GEN2, -1.005f), new Vector3(-1.01f, 0.005f * GEN2, -1.005f), new Vector3(0, -GEN2 * 1.005f, 0.005f),//23

            new Vector3(-0.005f, GEN2 * 1.005f, 0),new Vector3(1.005f, -0.005f * GEN2, -1.01f),new Vector3(1.005f, -0.005f * GEN2, 1.01f),
            new Vector3(0, 0.005f * GEN2, 1.005f),new Vector3(1.01f, 0.005f * GEN2, 1.005f), new Vector3(0, -GEN2 * 1.005f, -0.005f)//29
            };

            float a = up;
            float hy = vp;

            // The first 15 entries all have v at 0 or 0.5*hy and the last 15 at 0.5*hy or hy.
            // Within each band, neighbouring triangles share u edges, so the strip covers the full
            // u range without gaps.
            Vector2[] uvs = new Vector2[]{
             new Vector2(0f,0f     ),  new Vector2(0f,0.5f*hy),    new Vector2(0.25f*a,0.5f*hy),
             new Vector2(0.5f*a,0f ),  new Vector2(0f*a,0f     ),    new Vector2(0.25f*a,0.5f*hy),

            new Vector2(0.5f*a,0f ),  new Vector2(0.25f*a,0.5f*hy), new Vector2(0.75f*a,0.5f*hy),
            new Vector2(1f*a,0f   ),  new Vector2(0.5f*a,0f       ),new Vector2(0.75f*a,0.5f*hy),

            new Vector2(1f*a,0f   ),  new Vector2(0.75f*a,0.5f*hy),new Vector2(1f*a,0.5f*hy  ),
            new Vector2(0.25f*a,0.5f*hy), new Vector2(0f,0.5f*hy),new Vector2(0f, 1f*hy     ),

            new Vector2(0.25f*a,0.5f*hy),new Vector2(0f,1f*hy),new Vector2(0.5f*a, 1f*hy    ),
            new Vector2(0.75f*a,0.5f*hy),new Vector2(0.25f*a,0.5f*hy),new Vector2(0.5f*a,1f*hy),

            new Vector2(0.75f*a,0.5f*hy),new Vector2(0.5f*a,1f*hy),new Vector2(1f*a,1f*hy     ),
            new Vector2(1f*a,0.5f*hy),new Vector2(0.75f*a,0.5f*hy),new Vector2(1f*a,1f*hy      ),//29
            };
            for (int i = 0; i < uvs.Length; i++)
            {
                // Example with up and vp at 1: vertex 2's UV (0.25, 0.5) becomes (0.75, 0.5), and
                // vertex 0's (0, 0) becomes (1, 0).
                uvs[i].x = 1 - uvs[i].x;
            }
            // Indices follow the vertex order directly, so the vertex, UV and index arrays must
            // keep the same length and order.
            int[] indcies = {
            0,1,2,3,4,5,
            6,7,8,9,10,11,
            12,13,14,15,16,17,
            18,19,20,21,22,23,
            24,25,26,27,28,29
        };
            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = indcies;
            mesh.uv = uvs;
            return mesh;
        }
    }
}
