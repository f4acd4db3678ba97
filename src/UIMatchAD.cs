/*
 * Shifts this transform vertically to follow the current ad height, moving it only when that
 * height changes.
 */
using UnityEngine;

public class UIMatchAD : MonoBehaviour {

    private int adHight;
    private Vector3 startPos;

    public int mul = 1;

    void Start() {
        startPos = transform.localPosition;
    }
    void Update() {
        if (adHight != ADManger.ADHight) {
            adHight = ADManger.ADHight;
            // New y is the start y plus height times mul; for example an ad height of 100 with mul
            // -1 lowers it by 100.
            transform.localPosition = new Vector3(startPos.x, startPos.y + adHight * mul, startPos.z);
        }
    }
}
