/*
 * Reapplies the public alpha to the 2D Toolkit sprite whenever they differ, so animating that
 * field fades the sprite; the sprite's RGB is captured once in Start.
 */
using UnityEngine;

public class AlphaSpriteController : MonoBehaviour
{
    public float alpha;
    tk2dSprite sprite;
    Color color;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<tk2dSprite>();
        color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
    }

    // Update is called once per frame
    void Update()
    {
        if (sprite.color.a != alpha)
        {
            color.a = alpha;
            sprite.color = color;
        }
    }
}
