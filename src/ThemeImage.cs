/*
 * Colors this object's UI Image at Start with the ThemeColors entry chosen by the main camera's
 * ThemeControl.ThemeID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeImage : MonoBehaviour
{
    public Color[] ThemeColors;    

    void Start()
    {
        GetComponent<Image>().color = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }

    void Update()
    {

    }
}
