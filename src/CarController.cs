using UnityEngine;
using System.Collections;

public class CarController : MonoBehaviour {
    // 1 drives backwards, 2 forwards.
    public int GearMode;
}
