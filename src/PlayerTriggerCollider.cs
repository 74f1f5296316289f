/*
 * Records the last object overlapping this trigger, with its tag, for PlayerController to read as
 * its target. For 1.2 s after each overlap with food or Nektar, the item is released if it gets
 * more than 11 units away; otherwise only leaving the trigger clears the target.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{

    public string coltag;
    public GameObject colobj;
    public float freezet;

    public float d;

    void Update()
    {
        freezet -= Time.deltaTime;
        if (freezet < 0)
        {
            freezet = 0;
        }
        else
        {
            if (freezet >= 0)
            {
                if (coltag == "food" || coltag == "Nektar")
                {
                    if (colobj != null)
                    {
                        d = Vector3.Distance(colobj.transform.position, transform.position);
                        if (d > 11)
                        {
                            freezet = 0;
                            colobj = null;
                            coltag = "null";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Overwrites the target on every stay callback with any overlapping object, skipping layer 12
    /// and objects tagged ally or neutral.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject != null)
        {
            if (col.gameObject.layer != 12)
            {
                if (!col.CompareTag("ally") && !col.CompareTag("neutral"))
                {
                    colobj = col.gameObject;
                    coltag = col.gameObject.tag;

                    if (coltag == "food" || coltag == "Nektar")
                    {
                        freezet = 1.2f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving clears the target only for the four listed tags.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("food") || col.CompareTag("Animal") || col.CompareTag("water") || col.CompareTag("Nektar"))
        {
            colobj = null;
            coltag = null;
        }
    }
}
