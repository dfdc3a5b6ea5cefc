// Stand-in for 2D Toolkit's sprite (tk2dSprite): keeps its colour and the sprite id it was set to;
// nothing is drawn.
using UnityEngine;

public class tk2dSprite : Component
{
    public Color color = Color.white;

    public int spriteId { get; private set; }

    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}
