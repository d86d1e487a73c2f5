/*
 * Singleton that sorts a point in the unit square into one of seven regions and asks the matching
 * FindPos subclass for a position. The regions are a central diamond and six triangles that
 * together cover the square. Checks run in a fixed order and the first hit wins. A point in no
 * region uses FindPosOne, the same as the front region. Each region's vertices are stored as
 * parallel x and y arrays.
 */
using UnityEngine;

public class PointInPoly : SynSingleton<PointInPoly>
{


    public float[] frontareax;
    public float[] frontareay;
    public float[] leftareaUpx;
    public float[] leftareaUpy;
    public float[] leftareaDownx;
    public float[] leftareaDowny;
    public float[] backareaLeftx;
    public float[] backareaLefty;
    public float[] backareaRightx;
    public float[] backareaRighty;
    public float[] rightareaUpx;
    public float[] rightareaUpy;
    public float[] rightareaDownx;
    public float[] rightareaDowny;
    /// <summary>
    /// Front is the diamond (.25,.5), (.5,1), (.75,.5), (.5,0). The others are corner triangles
    /// that fill the gaps left and right of it.
    /// </summary>
    public PointInPoly()
    {
        frontareax = new[] { .25f, .5f, .75f, .5f };
        frontareay = new[] { .5f, 1f, .5f, 0 };
        leftareaUpx = new[] { 0, .5f, .25f };
        leftareaUpy = new[] { 1f, 1f, .5f };
        leftareaDownx = new[] { 0, .25f, .5f };
        leftareaDowny = new[] { 0, .5f, 0 };
        backareaLeftx = new[] { 0, 0, .25f };
        backareaLefty = new[] { 0, 1, .5f };
        backareaRightx = new[] { .75f, 1, 1 };
        backareaRighty = new[] { .5f, 1, 0 };
        rightareaUpx = new[] { .5f, 1, .75f };
        rightareaUpy = new[] { 1, 1, .5f };
        rightareaDownx = new[] { .5f, .75f, 1 };
        rightareaDowny = new[] { 0, .5f, 0 };
    }

    /// <summary>
    /// Example: (0.1, 0.9) is not in the diamond, but it lies in the left-up triangle. At y = 0.9
    /// that triangle spans x from 0.05 to 0.45, so the point gets FindPosTwo and ret is 2. ret is
    /// only logged.
    /// </summary>
    public Vector3 FindArea(float testx, float testy,float testz)
    {
    
        Vector3 retVec = Vector3.one;
        int ret = 0;
        FindPos  findpos = new FindPosOne();
        if (CheckPointInPoly(frontareax.Length, frontareax, frontareay, testx, testy))
        {
            Debug.Log("第一张图");
            ret = 1;

        }
      else if (CheckPointInPoly(leftareaUpx.Length, leftareaUpx, leftareaUpy, testx, testy))
        {
            Debug.Log("第二张图");
            findpos = new FindPosTwo();
            ret = 2;
        }
        else if (CheckPointInPoly(leftareaDownx.Length, leftareaDownx, leftareaDowny, testx, testy))
        {
            Debug.Log("第三张图");
            findpos = new FindPosThree();
            ret = 3;
        }
        else if (CheckPointInPoly(backareaLeftx.Length, backareaLeftx, backareaLefty, testx, testy))
        {
            Debug.Log("第四张图");
            findpos = new FindPosFour();
            ret = 4;
        }
        else if (CheckPointInPoly(backareaRightx.Length, backareaRightx, backareaRighty, testx, testy))
        {
            Debug.Log("第五张图");
            findpos = new FindPosFive();
            ret = 5;
        }
        else if (CheckPointInPoly(rightareaUpx.Length, rightareaUpx, rightareaUpy, testx, testy))
        {
            Debug.Log("第六张图");
            findpos = new FindPosSix();
            ret = 6;
        }
        else if (CheckPointInPoly(rightareaDownx.Length, rightareaDownx, rightareaDowny, testx, testy))
        {
            Debug.Log("第七张图");
            findpos = new FindPosSeven();
            ret = 7;
        }



        retVec = findpos.FindPosInScreen(testx, testy,testz);
        Debug.LogWarning("testx = " + testx + "  testy = " + testy+" ret="+ret);
        return retVec;
    }

    /// <summary>
    /// Even-odd ray test. For each edge from vertex j to vertex i whose ends lie on opposite sides
    /// of testy, it works out where the edge crosses that height and flips c if the crossing is to
    /// the right of the point. Horizontal edges never pass the side check, so the division never
    /// uses a zero denominator. Example: (0.5, 0.5) in the diamond crosses only edge
    /// (.5,1)→(.75,.5), at x = 0.75, so the result is true. nvert must not exceed either array's
    /// length.
    /// </summary>
    public bool CheckPointInPoly(int nvert, float[] vertx, float[] verty, float testx, float testy)
    {
        int i;
        int j = 0;
        bool c = false;

        // pnpoly(nvert, vertx, verty, testx, testy) 
        i = 0;
        j = nvert - 1;
        for (; i < nvert; j = i++)
        {
            if (((verty[i] > testy) != (verty[j] > testy)) &&
                (testx < (vertx[j] - vertx[i]) * (testy - verty[i]) / (verty[j] - verty[i]) + vertx[i]))
            {
                c = !c;
            }
        }
        return c;
    }
}
