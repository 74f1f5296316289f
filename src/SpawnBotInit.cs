/*
 * Holds the table of spawnable kinds and the village area shared by the child SpawnBot points, and
 * drives those points. Awake turns the village sphere collider into a squared radius before the
 * points read it, and Start caches the points and their positions. Update then tests step points
 * per frame in a round robin and asks those between 30 and 120 units from the player to spawn.
 */
using UnityEngine;

public class SpawnBotInit : MonoBehaviour {
    public float dist;
    public int step;
    public SpawnBot[] spawns;
    Vector3[] vspawns;
    GameObject[] gospawns;
    Transform playertr;
    int dhi = 14400;
    int dlow = 900;

    public BotToSpawn[] botsToSpawn;

    float d;
    float timer;
    float t;
    int x;
    int n;
    int rnd;

    public Transform VillageCenter;
    public float VillageRadiusSqr;

    private void Awake() {
        if (VillageCenter != null) {
            // Squared, as SpawnBot compares it with a squared distance.
            float radius = VillageCenter.GetComponent<SphereCollider>().radius;
            VillageRadiusSqr = radius * radius;
            // Disabled once its radius is read, so it takes no part in physics contacts.
            VillageCenter.GetComponent<SphereCollider>().enabled = false;
        }
    }

    // Use this for initialization
    void Start() {
        playertr = GameObject.Find("Player").transform;
        spawns = GetComponentsInChildren<SpawnBot>();
        n = spawns.Length - 1;
        // Positions are cached once, so a point moved later is still tested where it started.
        vspawns = new Vector3[spawns.Length];
        for (int i = 0; i < spawns.Length; i++) vspawns[i] = spawns[i].transform.position;
        gospawns = new GameObject[spawns.Length];
        for (int i = 0; i < spawns.Length; i++) gospawns[i] = spawns[i].gameObject;
    }

    void Update() {
            // With 50 points and step 5, each point is tested every 10 frames; x wraps to 0 past
            // the last.
            for (int g = 0; g < step; g++) {
                x++;
                if (x >= spawns.Length) x = 0;
                d = (vspawns[x] - playertr.position).sqrMagnitude;
                // dlow and dhi are 30 and 120 squared.
                if ((d < dhi) && (d > dlow)) {
                    spawns[x].CreateBot();
                }
            }
    }

    /// <summary>
    /// Editor hook that copies each entry's prefab name into its hidden name field whenever the
    /// component is edited.
    /// </summary>
    public void OnValidate () {
        if (botsToSpawn != null) {
            foreach (var thing in botsToSpawn) {
                if (thing.prefab != null) thing.name = thing.prefab.name;
            }
        }
    }
}

/// <summary>
/// One spawnable kind: Resources name, weight, whether it is food or water, and the areas it may
/// appear in; serializable so the array is edited in the Inspector.
/// </summary>
[System.Serializable]
public class BotToSpawn {
    [HideInInspector] public string name;
    public GameObject prefab;

    public string NameInResources;
    public bool isFoodOrWater;
    public bool Village;
    public bool Forest;
    public int ChanceWeight;

    /// <summary>
    /// Entries built without area flags are forest-only creatures.
    /// </summary>
    public BotToSpawn(string nameInResources, int chanceweight) {
        this.NameInResources = nameInResources;
        this.ChanceWeight = chanceweight;
        this.isFoodOrWater = false;
        this.Village = false;
        this.Forest = true;
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood) {
        this.NameInResources = nameInResources;
        this.isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        this.Village = false;
        this.Forest = true;
    }

    /// <summary>
    /// Village and Forest are exclusive here; the five-argument form sets them independently.
    /// </summary>
    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillageOnly) {
        this.NameInResources = nameInResources;
        this.isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        this.Village = isVillageOnly;
        this.Forest = !isVillageOnly;
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillage, bool inForest) {
        this.NameInResources = nameInResources;
        this.isFoodOrWater = isfood;
        this.ChanceWeight = chanceweight;
        this.Village = isVillage;
        this.Forest = inForest;
    }
}
