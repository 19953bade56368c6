/*
 * Holds the level's click, buy and pop sounds, each with its own audio source, and five flags for
 * where the camera looks from.
 */
using UnityEngine;
using System.Collections;

public class HUD_CameraScript : MonoBehaviour {
    public AudioClip ClickSound;
    public AudioSource ClickSoundSource;
    public AudioClip BuySound;
    public AudioSource BuySoundSource;
    public AudioClip POPSound;
    public AudioSource POPSoundSource;
    // Where the camera looks from.
    public bool GotoBack;
    public bool GotoFront;
    public bool GotoLeft;
    public bool GotoRight;
    public bool GotoTop;
}
