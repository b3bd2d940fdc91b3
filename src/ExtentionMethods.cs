/*
 * Extension methods that set a UI element's RectTransform: they put its local position at (0, 0,
 * PosZ), set its edge offsets from a four-value inset vector, and set its local scale. The
 * GameObject and Transform overloads first look up the RectTransform, and the RectTransform
 * overload uses it directly.
 */
using UnityEngine;

public static class ExtentionMethods
{

    #region - For Scaling UI Elements 

    public static void SetRectData(this GameObject thisObject, Vector4 RectData, float PosZ, Vector3 Scale)
    {
        RectTransform RT = thisObject.GetComponent<RectTransform>();
        RT.localPosition = new Vector3(0, 0, PosZ);
        // RectData holds (left, right, top, bottom) insets from the anchors. For example, (10, 20,
        // 30, 40) gives offsetMin (10, 40) and offsetMax (-20, -30). That pulls the edges 10 in
        // from the left, 20 from the right, 30 from the top and 40 from the bottom.
        RT.offsetMin = new Vector2(RectData.x, RectData.w);
        RT.offsetMax = new Vector2(-RectData.y, -RectData.z);
        RT.localScale = Scale;
    }
    public static void SetRectData(this Transform thisObject, Vector4 RectData, float PosZ, Vector3 Scale)
    {

        RectTransform RT = thisObject.GetComponent<RectTransform>();

        RT.localPosition = new Vector3(0, 0, PosZ);
        RT.offsetMin = new Vector2(RectData.x, RectData.w);
        RT.offsetMax = new Vector2(-RectData.y, -RectData.z);
        RT.localScale = Scale;
    }

    public static void SetRectData(this RectTransform thisRect, Vector4 RectData, float PosZ, Vector3 Scale)
    {

        thisRect.localPosition = new Vector3(0, 0, PosZ);
        thisRect.offsetMin = new Vector2(RectData.x, RectData.w);
        thisRect.offsetMax = new Vector2(-RectData.y, -RectData.z);
        thisRect.localScale = Scale;

    }

    #endregion
}
