/*
 * Keeps a child "glass" sprite sized and positioned in proportion to this object's UISprite, and
 * recomputes it on every frame. The child is created on the first frame that it is missing.
 * InitialSize is the parent size at which glassInitialSize and offset apply unchanged.
 */
using UnityEngine;
public class RYGlassTools : MonoBehaviour
{
    public  string glassSpriteName;
    public  UIAtlas atlas;
    public  Vector2 InitialSize;
    public  Vector2 glassInitialSize;
    public Vector2 offset;
    void Update()
    {
        Transform glass = transform.Find("glass");

        if (glass==null)
        {
            // The glass sprite is created from atlas and glassSpriteName. MakePixelPerfect sets
            // its native size, which the lines below immediately override.
            GameObject ga = new GameObject("glass");
            ga.transform.parent = transform;
            glass = ga.transform;
            ga.AddComponent<UISprite>().atlas = atlas;
            ga.transform.localScale = Vector3.one;
            ga.GetComponent<UISprite>().spriteName = glassSpriteName;
            ga.GetComponent<UISprite>().MakePixelPerfect();
        }

        int width = GetComponent<UISprite>().width;
        int height = GetComponent<UISprite>().height;
        // The width is an int divided by a float, so the ratio keeps fractions. For example, with
        // InitialSize (100, 50) and a 200×50 sprite, offsetX is 2 and offsetY is 1.
        float offsetX = width / InitialSize.x;
        float offsetY = height / InitialSize.y;
        // Continuing that example, an offset of (10, 5) becomes (20, 5) and a glassInitialSize of
        // (40, 20) becomes 80×20. The sizes are truncated to whole numbers.
        glass.localPosition = new Vector2(offset.x * offsetX, offset.y * offsetY);
        glass.GetComponent<UISprite>().width = (int)(glassInitialSize.x * offsetX);
        glass.GetComponent<UISprite>().height = (int)(glassInitialSize.y * offsetY);
        // Keeping the glass one depth above the parent draws it on top.
        glass.GetComponent<UISprite>().depth = GetComponent<UISprite>().depth + 1;


    }

}
