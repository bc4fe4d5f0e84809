/*
 * Keeps its object across scene loads and fits the main camera to 25 world units of width.
 */
using UnityEngine;
public class CameraCorrect : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // For example, a 1000x500 screen gives size 6.25, so the view is 12.5 units tall and 25
        // units wide.
        Camera.main.orthographicSize = 25.0f / Screen.width * (Screen.height * 0.5f);
    }
    void Start()
    {
      

    }

    public void Cam()
    {
        
    }
}
