/*
 * Draws an outline by adding eight shadow copies of the text mesh, one for each neighbouring
 * direction at effectDistance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Outline8 : ModifiedShadow
{
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        verts.Capacity = verts.Count * 9;

        int start = 0;
        int end = verts.Count;
        int oldEnd = 0;
        //outline
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 && y == 0)
                    continue;
                // With N vertices, pass 1 shadows [0,N) and appends the originals at [N,2N). The
                // next pass shadows those, and so on. After 8 passes there are 9N vertices, with
                // the originals last and on top.
                oldEnd = start + end;
                ApplyShadow(verts, effectColor, start, oldEnd, effectDistance.x * x, effectDistance.y * y);
                start = oldEnd;

            }
        }
    }
}
