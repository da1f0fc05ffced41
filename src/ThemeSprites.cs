/*
 * Tints the SpriteRenderer at Start with ThemeColors indexed by the main camera's ThemeID.
 */
using UnityEngine;

public class ThemeSprites : MonoBehaviour
{
    public Color[] ThemeColors;

    void Start()
    {
        GetComponent<SpriteRenderer>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }

    void Update()
    {

    }
}
