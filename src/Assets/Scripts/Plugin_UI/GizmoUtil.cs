/*
 * Draws debug lines with Gizmos: a color gradient line, a dashed line and a raised polyline with a
 * gradient. Each method draws straight segments with Gizmos.DrawLine. DrawQLine reuses static
 * point and color buffers sized from length.
 */
using UnityEngine;

public static class GizmoUtil
{
    private static int length = 7;
    private static int length_1 = length - 1;
    private static int length_2 = length - 2;
    private static Vector3[] poss = new Vector3[length];
    private static Color[] colors = new Color[length_1];

    public static void DrawColorLine(Vector3 posF, Vector3 posT, Color colorF, Color colorT){
        Color lastColor = Gizmos.color;

        int devide = 10;
        int subract = devide - 1;
        for(int i = 0; i < devide; i++){
            // Colors use i / 9 while positions use i / 10, so the first segment is exactly colorF
            // and the tenth is exactly colorT.
            float T = (float)i / subract;
            Gizmos.color = Color.Lerp(colorF, colorT, T);
            Gizmos.DrawLine(Vector3.Lerp(posF, posT, (float)i / devide), Vector3.Lerp(posF, posT, (float)(i+1)/devide));
        }
        Gizmos.color = lastColor;
    }
    public static void DrawDashLine(Vector3 posF, Vector3 posT){
        // There is one segment per 5 units, truncated, and only even segments are drawn. A 23-unit
        // line gives 4 segments and draws 0 and 2; a line under 5 units draws nothing.
        int devide = (int)(Vector3.Distance(posF, posT) / 5);
        for(int i = 0; i < devide; i++){
            if(i%2==0)
                Gizmos.DrawLine(Vector3.Lerp(posF, posT, (float)i / devide), Vector3.Lerp(posF, posT, (float)(i+1)/devide));

        }
    }
    public static void DrawQLine(Vector3 posF, Vector3 posT, Color colorF, Color colorT){
        poss[0] = posF;
        poss[length_1] = posT;
        for(int i = 1; i<length_1; i++){
            var t = (float)i/length_1;
            var posM = Vector3.Lerp(posF,posT, t);
            // Interior points are raised one unit, so the line steps up from the endpoints and
            // runs flat in between.
            posM.y++;
            poss[i] = posM;
            
        }
        colors[0] = colorF;
        colors[length_2] = colorT;
        for(int i=1; i<length_2; i++)
            colors[i] = Color.Lerp(colorF,colorT, (float)i/length_2);

        Color lastColor = Gizmos.color;

        for(int i = 0; i<length_1; i++){
            Gizmos.color = colors[i];
            Gizmos.DrawLine(poss[i],poss[i+1]);
        }

        Gizmos.color = lastColor;
    }

}
