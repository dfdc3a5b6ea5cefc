/*
 * Copies the public alpha onto the TextMesh Pro text's color whenever they differ, so an animated
 * field fades the text; the RGB is read only once, at Start.
 */
using UnityEngine;
using TMPro;
public class AlphaTextMeshProSetter : MonoBehaviour
{
    public float alpha;
    TextMeshPro textMesh;
    Color color;
    // Start is called before the first frame update
    void Start()
    {
        textMesh = GetComponent<TextMeshPro>();
        color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
    }

    // Update is called once per frame
    void Update()
    {
        if (textMesh.color.a != alpha)
        {
            color.a = alpha;
            textMesh.color = color;
        }
    }
}
