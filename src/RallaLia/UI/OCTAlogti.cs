/*
 * Builds two six-triangle meshes with the same 18 vertex positions but different UVs, one per eye.
 * The constructor derives offset_m and offset_n from offset_short and offset_long. These insets
 * pull the UVs a little way in from the edges and centre lines of each half of the texture.
 * BuildLeft samples the half that starts out at u 0 to 0.5, and BuildRight the half at u 0.5 to 1.
 * After the mirroring step each one ends up on the other side.
 */
using UnityEngine;

namespace RallaLia.UI
{
	public class OCTAlogti {
		public OCTAlogti() {
			// With the defaults, offset_m is 0.0016 + 0.0012 = 0.0028 and offset_n is 0.0032.
			// These values are only derived here, so changing the public offset_short or
			// offset_long later does not update them.
			offset_m = offset_short + (offset_long/2);
			offset_n = offset_short * 2;
		}

		public float GEN2 = 1.414214f; 
		public float offset_short = 0.0016f;
		public float offset_long = 0.0024f;
		public float offset_m = 0f;
		public float offset_n = 0f;

		public Mesh BuildLeft() {
			Vector3[] vertices = new Vector3[]{
				new Vector3(0, GEN2, -0), new Vector3(-1, 0, 1), new Vector3(1, 0, 1),
				new Vector3(-1, 0, 1), new Vector3(0, -GEN2, 0), new Vector3(1, 0, 1),

				new Vector3(0, GEN2, 0), new Vector3(-1, -0, 0), new Vector3(-1, 0, 1), new Vector3(-1, -0, 0), new Vector3(-0, -GEN2, 0), new Vector3(-1, 0, 1),//11
				new Vector3(0, GEN2, -0), new Vector3(1, -0, 1), new Vector3(1, 0, 0),
				new Vector3(1, -0, 1), new Vector3(0, -GEN2, -0), new Vector3(1, 0, 0),//17
			};

			// Example: the second UV is (0.5 - 0.0028, 1 - 0.0024) = (0.4972, 0.9976), and after
			// mirroring its u is 0.5028. Every u in this array is between 0 and 0.5, so the mesh
			// ends up reading from u 0.5 to 1.
			Vector2[] uvs = new Vector2[]{
				new Vector2(0.25f, 0.5f + offset_n), new Vector2(0.5f - offset_m, 1.0f - offset_long), new Vector2(offset_m, 1.0f - offset_long),
				new Vector2(0.5f - offset_m, offset_long), new Vector2(0.25f, 0.5f - offset_n), new Vector2(offset_m, offset_long),

				new Vector2(0.5f, offset_n), new Vector2(0.5f, 0.5f - offset_long), new Vector2(0.25f + offset_m, 0.5f - offset_long),
				new Vector2(0.5f, 0.5f + offset_long), new Vector2(0.5f, 1.0f - offset_n), new Vector2(0.25f + offset_m, 0.5f + offset_long),//11
				new Vector2(0, offset_n), new Vector2(0.25f - offset_m, 0.5f - offset_long), new Vector2(0.0f, 0.5f - offset_long),
				new Vector2(0.25f - offset_m, 0.5f + offset_long), new Vector2(0, 1.0f - offset_n), new Vector2(0.0f, 0.5f + offset_long),//17
         };
			for(int i = 0; i < uvs.Length; i++) {
				// Flipping u moves this mesh's samples into the right half of the texture.
				uvs[i].x = 1.0f - uvs[i].x;
			}

			// Each triangle uses its own three consecutive vertices, so the order of vertices and
			// UVs must match index for index.
			int[] indcies = {
				0,1,2,
				3,4,5,
				6,7,8,
				9,10,11,
				12,13,14,
				15,16,17
			};

			Mesh mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.triangles = indcies;
			mesh.uv = uvs;
			return mesh;
		}

        public Mesh BuildRight()
        {
            Vector3[] vertices = new Vector3[]{

                new Vector3(0, GEN2, -0), new Vector3(-1, 0, 1), new Vector3(1, 0, 1),
                new Vector3(-1, 0, 1), new Vector3(0, -GEN2, 0), new Vector3(1, 0, 1),

                new Vector3(0, GEN2, 0), new Vector3(-1, -0, 0), new Vector3(-1, 0, 1), new Vector3(-1, -0, 0), new Vector3(-0, -GEN2, 0), new Vector3(-1, 0, 1),//11
                new Vector3(0, GEN2, -0), new Vector3(1, -0, 1), new Vector3(1, 0, 0),
                new Vector3(1, -0, 1), new Vector3(0, -GEN2, -0), new Vector3(1, 0, 0),//17
            };
            // The same layout as BuildLeft, shifted by 0.5 in u. For example, the apex UV 0.25
            // becomes 0.75, so every u lies between 0.5 and 1 before mirroring.
            Vector2[] uvs = new Vector2[]{
                new Vector2(0.75f, 0.5f+offset_n),  new Vector2(1f - offset_m, 1.0f - offset_long),  new Vector2(0.5f + offset_m, 1.0f - offset_long),
                new Vector2(1f- offset_m, offset_long), new Vector2(0.75f, 0.5f - offset_n),  new Vector2(0.5f + offset_m, offset_long),

                 new Vector2(1.0f, offset_n), new Vector2(1.0f, 0.5f - offset_long), new Vector2(0.75f + offset_m, 0.5f - offset_long),
                 new Vector2(1.0f, 0.5f + offset_long), new Vector2(1.0f, 1 - offset_n), new Vector2(0.75f + offset_m, 0.5f + offset_long),//11
                 new Vector2(0.5f, offset_n), new Vector2(0.75f - offset_m, 0.5f - offset_long), new Vector2(0.5f, 0.5f - offset_long),
                 new Vector2(0.75f - offset_m, 0.5f + offset_long), new Vector2(0.5f, 1 - offset_n), new Vector2(0.5f, 0.5f + offset_long),//17
                 
         };
            for (int i = 0; i < uvs.Length; i++)
            {
                // After this flip the right mesh reads from u 0 to 0.5.
                uvs[i].x = 1.0f - uvs[i].x;
            }

            int[] indcies = {
                0,1,2,
                3,4,5,
                6,7,8,
                9,10,11,
                12,13,14,
                15,16,17
            };

            Mesh mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = indcies;
            mesh.uv = uvs;
            return mesh;
        }
    }
}
