// Stand-in for the ad service (GBNHZshow): it counts and prints each ad request and shows nothing.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public int requests;

    /// <summary>The scene's ad service.</summary>
    public static GBNHZshow Instance { get { return FindObjectOfType<GBNHZshow>(); } }

    public void ShowNow()
    {
        requests++;
        Debug.Log("Ad request " + requests + " (no ad is shown)");
    }
}
