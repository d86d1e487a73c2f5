/*
 * Builds an 18-vertex mesh of six triangles, each with its own three vertices, so no UVs are
 * shared between faces. up scales each UV's u and vp scales its v, and then u is mirrored.
 */
using UnityEngine;
using RallaLia;
namespace RallaLia.UI
{
    public class CustomOcta
    {
        const float GEN2 = 1.414214f;
        float up = 0;
        float vp = 0;

        MeshRenderer render = null;

        public CustomOcta(float up, float vp)
        {
            this.up = up;
            this.vp = vp;
        }

        public Mesh Build()
        {
            Vector3[] vertices = new Vector3[]{
          new Vector3(-1.005f, 0.005f * GEN2,-1.01f),new Vector3(-1.005f, 0.005f * GEN2, 0.005f),
        	new Vector3(0.005f, -GEN2 * 1.005f, 0),new Vector3(0,GEN2*1.005f,0.005f),

        	new Vector3(-1.01f, -0.005f * GEN2, -1.005f),new Vector3(1.01f, -0.005f * GEN2, -1.005f),
        	new Vector3(1.005f, 0.005f * GEN2, 0.005f),new Vector3(1.005f, 0.005f * GEN2, -1.01f),
        	new Vector3(-0.005f, -GEN2 * 1.005f, 0),new Vector3(0.005f, GEN2 * 1.005f, 0),//9

            new Vector3(-1.005f, -0.005f * GEN2, 0.005f) ,new Vector3(-1.005f, -0.005f * GEN2, -1.01f),
            new Vector3(1.01f, 0.005f * GEN2, -1.005f),new Vector3(-1.01f, 0.005f * GEN2, -1.005f),
            new Vector3(0, -GEN2 * 1.005f, 0.005f),

            new Vector3(-0.005f, GEN2 * 1.005f, 0),new Vector3(1.005f, -0.005f * GEN2, -1.01f),new Vector3(1.005f, -0.005f * GEN2, 0.005f),
            };

            // a scales u and hy scales v; with both set to 1 the UVs cover the full texture.
            float a = up;
            float hy = vp;

            Vector2[] uvs = new Vector2[]{
             new Vector2(0.5f*a,0f ),  new Vector2(0f*a,0f     ),    new Vector2(0f*a,0.5f*hy),
             new Vector2(0.5f*a,0f ),  new Vector2(0f*a,0.5f*hy),    new Vector2(1f*a,0.5f*hy),

            new Vector2(1f*a,0f ),  new Vector2(0.5f*a,0f), new Vector2(1f*a,0.5f*hy),
            new Vector2(0f*a,0.5f*hy), new Vector2(0, 1f*hy),new Vector2(0.5f*a, 1f*hy),

            new Vector2(1f*a,0.5f*hy), new Vector2(0f*a,0.5f*hy),new Vector2(0.5f*a,1f*hy      ),
            new Vector2(1f*a,0.5f*hy),new Vector2(0.5f*a,1f*hy), new Vector2(1f*a,1f*hy  ),

            };
            for (int i = 0; i < uvs.Length; i++)
            {
                // Mirroring comes after scaling. With up 0.5, the UV (0.25, 0) becomes (0.75, 0),
                // so the u range used is [1-up, 1] rather than [0, up].
                uvs[i].x = 1 - uvs[i].x;
            }
            // The indices run 0 to 17 in order, so vertex order alone sets each triangle's
            // winding.
            int[] indcies = {
            0,1,2,3,4,5,
            6,7,8,9,10,11,
            12,13,14,15,16,17
        };
            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = indcies;
            mesh.uv = uvs;
            return mesh;
        }

    }

}
