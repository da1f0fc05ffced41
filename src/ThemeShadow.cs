using UnityEngine;
using UnityEngine.UI;

public class ThemeShadow : MonoBehaviour
{
    public Color[] ThemeColors;  

    // Use this for initialization
    void Start()
    {
        // Colours the Shadow effect, so the object needs a Shadow component; ThemeID must be a
        // valid index.
        GetComponent<Shadow>().effectColor = ThemeColors[Camera.main.GetComponent<ThemeControl>().ThemeID];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
