using UnityEngine;

public class DayAndNight : MonoBehaviour {

    float DayFrequency;
    float DayLength = 120f;
    float defaultExposure = 0.6f;
    float exposure;

	// Use this for initialization
	void Start () {
        DayFrequency = Mathf.PI / DayLength;
    }
	
	// Update is called once per frame
	void Update () {
        // Exposure swings between 0.2 and 1.0 with a period of 2π/0.1, about 63 seconds.
        // DayFrequency is not used here.
        exposure = defaultExposure + Mathf.Cos(Time.time * 0.1f) * 0.4f;
        RenderSettings.skybox.SetFloat("_Exposure", exposure);
        RenderSettings.ambientIntensity = exposure;
    }
}
