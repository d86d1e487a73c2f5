// Stand-in for the Unity engine: Matrix4x4 (m<row><column>, points as columns).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z,
                m02 = z.x, m12 = z.y, m22 = z.z, m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f
            };
        }

        public Matrix4x4 inverse
        {
            get
            {
                float[] rows = { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
                double[,] g = new double[4, 8];
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                        g[i, j] = rows[i * 4 + j];
                    g[i, 4 + i] = 1.0;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++)
                        if (Math.Abs(g[r, c]) > Math.Abs(g[p, c]))
                            p = r;
                    if (g[p, c] == 0.0)
                        return new Matrix4x4();
                    for (int k = 0; k < 8; k++)
                    {
                        double t = g[c, k]; g[c, k] = g[p, k]; g[p, k] = t;
                    }
                    double d = g[c, c];
                    for (int k = 0; k < 8; k++)
                        g[c, k] /= d;
                    for (int r = 0; r < 4; r++)
                    {
                        double f = g[r, c];
                        if (r != c)
                            for (int k = 0; k < 8; k++)
                                g[r, k] -= f * g[c, k];
                    }
                }
                return new Matrix4x4
                {
                    m00 = (float)g[0, 4], m01 = (float)g[0, 5], m02 = (float)g[0, 6], m03 = (float)g[0, 7],
                    m10 = (float)g[1, 4], m11 = (float)g[1, 5], m12 = (float)g[1, 6], m13 = (float)g[1, 7],
                    m20 = (float)g[2, 4], m21 = (float)g[2, 5], m22 = (float)g[2, 6], m23 = (float)g[2, 7],
                    m30 = (float)g[3, 4], m31 = (float)g[3, 5], m32 = (float)g[3, 6], m33 = (float)g[3, 7]
                };
            }
        }
    }
}
