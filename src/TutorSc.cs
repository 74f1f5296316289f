/*
 * Slides a tutorial element upward and removes it: t runs at twice real time, so rising starts
 * after 3 seconds and destruction, optionally with its parent, follows after 5.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour {
    float t;
    public bool iMustKillMyParent;

    // Update is called once per frame
    void Update() {
        t += Time.deltaTime * 2;
        if (t > 6) {
            transform.localPosition += new Vector3(0, 230 * Time.deltaTime, 0);
        }
        if (t > 10) {
            if (iMustKillMyParent) Destroy(transform.parent.gameObject);
            Destroy(gameObject);
        }
    }
}
