using UnityEngine;
using System.Collections;

public class TutorialScript : MonoBehaviour {
    public GameObject[] Steps;
    private int step;

    // Hides the step shown and shows the next one.
    public void NextTutorial() {
        if (step < Steps.Length)
            Steps[step].SetActive(false);
        step++;
        if (step < Steps.Length)
            Steps[step].SetActive(true);
    }
}
