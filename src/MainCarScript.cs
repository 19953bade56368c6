/*
 * Holds the car's flashback flags and the TempCar object under it.
 */
using UnityEngine;
using System.Collections;

public class MainCarScript : MonoBehaviour {
    public bool ActivateFlashBack;
    public bool FlashBackDrive;
    public bool FBD;
    public GameObject TempCar;
}
