/*
 * Base for UI shadow effects. ModifyMesh pulls the triangle vertex stream, passes it to
 * ModifyVertices for subclasses to change, then rebuilds the mesh from the result. ApplyShadow
 * turns a vertex range into an offset, recoloured copy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class ModifiedShadow : Shadow
{
    public ModifiedShadow()
    { }

    protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        UIVertex vt;

        // The list grows by end - start entries, so capacity is reserved once before the loop.
        var neededCpacity = verts.Count + end - start;
        if (verts.Capacity < neededCpacity)
            verts.Capacity = neededCpacity;

        for (int i = start; i < end; ++i)
        {
            vt = verts[i];
            // The unchanged vertex goes to the end of the list and the one in place becomes the
            // shadow. The shadow is therefore earlier in the stream and is drawn under the copy.
            verts.Add(vt);

            Vector3 v = vt.position;
            v.x += x;
            v.y += y;
            vt.position = v;
            var newColor = color;
            if (useGraphicAlpha)
                newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
            vt.color = newColor;
            verts[i] = vt;
        }
    }

    /// <summary>
    /// Applies the shadow.
    /// </summary>
    /// <param name="vh">Vertex helper.</param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        var verts = new List<UIVertex>();
        // A triangle list with three vertices per triangle, so every shadow copy keeps whole
        // triangles.
        vh.GetUIVertexStream(verts);

        ModifyVertices(verts);

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }

    public virtual void ModifyVertices(List<UIVertex> verts)
    {
    }
}
