/*
 * Sets the UI Text color at Start from ThemeColors, indexed by the ThemeID on the main camera's
 * ThemeControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeText : MonoBehaviour
{
    public Color[] ThemeColors;    
    
    void Start()
    {
        GetComponent<Text>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }

    void Update()
    {

    }
}
