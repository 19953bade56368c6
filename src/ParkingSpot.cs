using UnityEngine;
using System.Collections;

public class ParkingSpot : MonoBehaviour {
    public int HealthAmmount;
    public int HealthOriginal;
    public UISprite HealthBar;
    public int HealthBarWidth;

    // Sizes the health bar to the health left, as a share of its full width; width is not used.
    public void ChangeHealthBarWidth(int width) {
        HealthBar.width = HealthBarWidth * HealthAmmount / HealthOriginal;
    }
}
