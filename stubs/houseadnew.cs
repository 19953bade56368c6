// Stand-in for the house-ads service, not rebuilt: StartAds shows the ad once, until startadonce is
// cleared. Showing it is only printed.
using UnityEngine;

public class houseadnew : MonoBehaviour {
    public bool startadonce;

    public void StartAds() {
        if (!startadonce) {
            startadonce = true;
            Engine.Print("house ad shown");
        }
    }
}
