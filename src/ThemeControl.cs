/*
 * Holds the theme index that the Theme color components read from the main camera.
 */
using UnityEngine;

public class ThemeControl : MonoBehaviour
{
    public int ThemeID = 0;

    void Start()
    {

    }

    void Update()
    {

    }
}
