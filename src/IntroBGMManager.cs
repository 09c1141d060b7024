/*
 * Swaps between two music sources each frame: while CampUI is active only Camp plays, otherwise
 * only Intro plays.
 */
using UnityEngine;

public class IntroBGMManager : MonoBehaviour
{
    public AudioSource Intro;
    public AudioSource Camp;
    public GameObject CampUI;

    void Awake()
    {
        Intro.enabled = true;
    }

    void Update()
    {
        if (CampUI.active == true)
        {
            // Lerp with t of 1 returns its end value, so each volume jumps straight to 0 or 1.
            Intro.volume = Mathf.Lerp(1, 0, 1.0f);
            Intro.enabled = false;
            Camp.enabled = true;
            Camp.volume = Mathf.Lerp(0, 1, 1.0f);
        }
        else
        {
            Camp.volume = Mathf.Lerp(1, 0, 1.0f);
            Camp.enabled = false;
            Intro.enabled = true;
            Intro.volume = Mathf.Lerp(0, 1, 1.0f);
        }
    }
}
