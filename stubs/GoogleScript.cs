// Stand-in for the Google Play Games manager, a sign-in service, not rebuilt: it prints that the score
// is sent once SendScore is set, and that achievements were checked.
using UnityEngine;

public class GoogleScript : MonoBehaviour {
    public bool SendScore;

    void Update() {
        if (SendScore) {
            SendScore = false;
            Engine.Print("Google Play Games: score sent");
        }
    }

    public void CheckAchievements() {
        Engine.Print("Google Play Games: achievements checked");
    }
}
