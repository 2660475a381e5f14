/*
 * Drains a countdown image over five seconds while enabled and closes the popup once it runs out;
 * disabling refills it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revival : MonoBehaviour {

    bool isOpened = false;
    float fillAmount = 1f;
    public Image full;

    private void OnEnable() {
        isOpened = true;
    }

    void Update() {
        if (isOpened) {
            // Dividing by 5 takes the fill from 1 down to 0 in five seconds.
            fillAmount -= Time.deltaTime / 5f;
        }
        full.fillAmount = fillAmount;

        if (fillAmount < 0) {
            if (isOpened == true) {
                isOpened = false;
                Notification.Notify.ClosePopUp();
            }
        }
    }

    private void OnDisable() {
        isOpened = false;
        full.fillAmount = 1f;
        fillAmount = 1f;
    }
}
