/*
 * Copies the public alpha onto the TextMesh Pro text's color whenever they differ, so an animated
 * field fades the text; the RGB is read only once, at Start.
 */
using UnityEngine;
using TMPro;
public class AlphaTextMeshProSetter : MonoBehaviour
{
    public float alpha;
    TextMeshPro sprite;
    Color color;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<TextMeshPro>();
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
