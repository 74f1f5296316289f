/*
 * One spawn point, which SpawnBotInit calls through CreateBot while the player is in range. Start
 * works out from its position whether it lies inside the village radius, flags which BotToSpawn
 * entries may appear here and sums their weights. CreateBot makes a weighted pick: creatures are
 * placed only while the animal count is under the radar's limit and Update's unscaled timer has
 * set isSpawn; food and water come from Resources and need no timer, only no existing food or
 * water nearby.
 */
using UnityEngine;

public class SpawnBot : MonoBehaviour {
    PlayerController plc;
    Transform pl;
    float d;
    float md;
    float t;
    float timer;
    int max;
    GameObject spawned;
    int rnd;
    float dhi;
    float dlow;
    Transform trBots;
    public bool isFish;
    public bool isBird;
    GameObject[] Foods;
    public bool isInsideVillage;

    public float SpawnTimer;
    public float SpawnTimerMax = 1;
    SpawnBotInit spawnBotInit;
    bool[] AvailableBots;
    int AllChanches = 0;
    Terrain terrain;
    TerrainData terrainData;

    public bool isSpawn = false;
    BotToSpawn botToSpawn;

    // Use this for initialization
    void Start() {
        SpawnTimer = 1;
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
        // The length of the radar's gr array caps how many animals may exist at once.
        max = FindObjectOfType<Radar>().gr.Length;
        timer = 7.0f;
        dhi = 120 * 120;
        dlow = 30 * 30;
        trBots = GameObject.Find("_Bots").transform;
        pl = GameObject.Find("Player").transform;

        // Only the position is used, so the spawn point's own mesh is removed at start.
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<MeshFilter>());

        // Points below a height of -100 are flagged as fish spawns.
        if (transform.position.y < -100) {
            isFish = true;
        }

        spawnBotInit = FindObjectOfType<SpawnBotInit>();
        AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];

        if (spawnBotInit.VillageCenter != null) {
            // Compares squared distances; SpawnBotInit.Awake fills VillageRadiusSqr before any
            // Start runs.
            if (((transform.position - spawnBotInit.VillageCenter.transform.position).sqrMagnitude < spawnBotInit.VillageRadiusSqr)) {
                isInsideVillage = true;
            }
        }
        SetBotAvailability();
    }
    
    void Update() {
        // Unscaled time keeps the timer running while Time.timeScale is 0; every SpawnTimerMax
        // seconds it arms one creature spawn.
        SpawnTimer -= Time.unscaledDeltaTime;
        if (SpawnTimer <= 0) {
            isSpawn = true;
            SpawnTimer = SpawnTimerMax;
        }
    }

    /// <summary>
    /// Village points allow entries marked Village, other points those marked Forest; AllChanches
    /// totals the weights of the allowed ones.
    /// </summary>
    void SetBotAvailability () {
        for (int i = 0; i < AvailableBots.Length; i++) {

            AvailableBots[i] = false;
            if (isInsideVillage) {
                if (spawnBotInit.botsToSpawn[i].Village) {
                    AvailableBots[i] = true;
                }
            } else {
                if (spawnBotInit.botsToSpawn[i].Forest) {
                    AvailableBots[i] = true;
                }
            }

            if (AvailableBots[i]) {
                AllChanches += spawnBotInit.botsToSpawn[i].ChanceWeight;
            }
        }
    }

    public void CreateBot() {
        // Fallback pick, kept when no entry is allowed here and the weighted loop never subtracts.
        int justIndex = UnityEngine.Random.Range(0, spawnBotInit.botsToSpawn.Length);

        botToSpawn = spawnBotInit.botsToSpawn[justIndex];

        
        // Weighted roll over the allowed entries: with weights 3 and 5 and a roll of 4, the first
        // leaves 1 and the second -4, so the second is picked and the loop ends.
        int gigaBuffer = UnityEngine.Random.Range(0, AllChanches);
        for (int i = 0; (gigaBuffer >= 0) && (i < AvailableBots.Length); i++) {

            if (AvailableBots[i]) gigaBuffer -= spawnBotInit.botsToSpawn[i].ChanceWeight;
            if (gigaBuffer < 0) botToSpawn = spawnBotInit.botsToSpawn[i];
        }

        if (!botToSpawn.isFoodOrWater) {

            plc.animals = GameObject.FindGameObjectsWithTag("Animal");

            if ((plc.animals.Length >= 0) && (plc.animals.Length < max)) {

                md = 9999999.0f;
                for (int i = 0; i < plc.animals.Length; i++) {
                    if (plc.animals[i].activeSelf) {
                        d = (plc.animals[i].transform.position - transform.position).sqrMagnitude;
                        if ((d > 0.001) && (d < md)) {
                            md = d;
                        }
                    }
                }
                
                // isSpawn is used up here, so at most one creature per timer period leaves this
                // point; the clone takes the prefab's name without "(Clone)".
                if (isSpawn) {
                    isSpawn = false;
                    spawned = Instantiate(botToSpawn.prefab, transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0.0f, 360.0f), 0));
                    spawned.transform.SetParent(trBots);
                    spawned.name = botToSpawn.prefab.name;
                    return;
                }

                
            }
        }
        else {
            Foods = GameObject.FindGameObjectsWithTag("food");
            md = 9999999.0f;
            for (int i = 0; i < Foods.Length; i++) {
                // Food and water distances ignore height.
                d = (new Vector2((Foods[i].transform.position.x - transform.position.x), (Foods[i].transform.position.z - transform.position.z))).sqrMagnitude;
                if (d < md) {
                    md = d;
                }
            }

            

            Foods = GameObject.FindGameObjectsWithTag("water");
            for (int i = 0; i < Foods.Length; i++) {
                d = (new Vector2((Foods[i].transform.position.x - transform.position.x), (Foods[i].transform.position.z - transform.position.z))).sqrMagnitude;
                if (d < md) {
                    md = d;
                }
            }

            // Needs a squared horizontal distance over 20, about 4.5 units, from all food and
            // water; with none in the scene md stays huge and it spawns.
            if (md > 20) {
                Vector3 p = transform.position;
                
                // Integer range, so the yaw is a whole degree from 0 to 358.
                spawned = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, p, Quaternion.Euler(0, UnityEngine.Random.Range(0, 359), 0));
                spawned.transform.SetParent(trBots);
                spawned.name = botToSpawn.NameInResources;
                return;
            }
        }
    }
}
