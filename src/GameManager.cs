using UnityEngine;

/// <summary>
/// Manager for overall app state
/// </summary>
public class GameManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Caps rendering at 50 fps, the same rate as Unity's default 0.02 s fixed step.
        Application.targetFrameRate = 50;
    }
	
}
