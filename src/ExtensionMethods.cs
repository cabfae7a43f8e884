/*
 * Transform extensions that shift the world position. Each one copies position, changes the copy
 * and writes it back, since Vector3 is a struct and fields of trans.position cannot be set
 * directly.
 */
using UnityEngine;

internal static class ExtensionMethods
{

    public static void SetX(this Transform trans, float x)
    {
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }

    public static void MoveBy(this Transform trans, float dx = 0, float dy = 0, float dz = 0)
    {
        Vector3 pos = trans.position;
        pos.x += dx;
        pos.y += dy;
        pos.z += dz;
        trans.position = pos;
    }

    public static void MoveBy(this Transform trans, Vector3 dv)
    {
        Vector3 pos = trans.position;
        pos.x += dv.x;
        pos.y += dv.y;
        pos.z += dv.z;
        trans.position = pos;
    }

    /// <summary>
    /// z stays unchanged in this overload.
    /// </summary>
    public static void MoveBy(this Transform trans, Vector2 dv)
    {
        Vector3 pos = trans.position;
        pos.x += dv.x;
        pos.y += dv.y;
        trans.position = pos;
    }
}
