/*
 * Shows nearby creatures from PlayerController.animals as coloured blips on a radar that turns
 * with the player. Blip i belongs to animals[i]. Each frame every blip is hidden, then creatures
 * within range are coloured red if they carry a BotController and yellow otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radar : MonoBehaviour
{
    const float MAXR = 150;
    public GameObject[] gr;
    Transform pltr;
    PlayerController plc;

    Color calpha;
    void Awake()
    {
        calpha = new Color(1f, 1f, 1f, 0);
        pltr = GameObject.Find("Player").transform;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }

    void Update()
    {
        // Rotating the panel by the player's yaw around the screen axis keeps the blips aligned
        // with the player's heading.
        yaw = pltr.rotation.eulerAngles.y;
        transform.rotation = Quaternion.Euler(0, 0, yaw);

        for (int i = 0; i < gr.Length; i++)
        {
            gr[i].GetComponent<Image>().color = calpha;
        }
        for (int i = 0; i < plc.animals.Length; i++)
        {
            if (plc.animals[i] != null && i < plc.animals.Length)
            {
                Vector3 s = plc.animals[i].transform.position - pltr.position;

                // Comparing squared distance avoids a square root; creatures beyond the limit keep
                // a transparent blip.
                if (s.sqrMagnitude < 4950f)
                {
                    if (plc.animals[i].GetComponent<BotController>() != null) //если враг
                    {
                        gr[i].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        gr[i].GetComponent<Image>().color = Color.yellow;
                    }
                }
                else
                {
                    gr[i].GetComponent<Image>().color = calpha;
                }
                yaw = pltr.rotation.eulerAngles.y;

                // World x and z offsets become the blip's local x and y, unscaled.
                gr[i].transform.localPosition = new Vector3(s.x, s.z, 0);
            }
        }
    }
    float x, y, yaw;
}
