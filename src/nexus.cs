/*
 * Spawns waves of this team's minions on three lanes. Start picks the prefab from the nexus tag
 * and caches each lane's waypoint positions. Update times the waves on every client, but only the
 * master client creates the minions through Photon. Each new minion gets its lane's waypoint
 * objects and positions and a first destination.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class nexus : Photon.PunBehaviour {
    public int minion_spawn_duration;
    public int minion_per_wave;
    public GameObject[] minion_spawn_point;
    public GameObject[] minion_target_objects_bot;
    public GameObject[] minion_target_objects_top;
    public GameObject[] minion_target_objects_mid;
    private Vector3[] minion_target_positions_bot;
    private Vector3[] minion_target_positions_top;
    private Vector3[] minion_target_positions_mid;
    private float last_spawn;
    /// <summary>
    /// Photon prefab name, chosen in Start from the nexus tag.
    /// </summary>
    private string minion_prefab;

    // Use this for initialization
    void Start() {
        if(this.gameObject.tag == "red") {
            minion_prefab = "red_minion";
        } else {
            minion_prefab = "blue_minion";
        }
        // Lets the first wave come about 3 seconds after start: with a duration of 30, last_spawn
        // is -27, and the test in Update passes once Time.time exceeds 3.
        last_spawn = -this.minion_spawn_duration + 3;
        // Positions are taken once in Start, so waypoints moved later are not followed.
        minion_target_positions_bot = new Vector3[this.minion_target_objects_bot.Length];
        minion_target_positions_top = new Vector3[this.minion_target_objects_top.Length];
        minion_target_positions_mid = new Vector3[this.minion_target_objects_mid.Length];

        for(int i = 0; i < this.minion_target_objects_bot.Length; i++) {
            minion_target_positions_bot[i] = this.minion_target_objects_bot[i].transform.position;
        }
        for(int i = 0; i < this.minion_target_objects_top.Length; i++) {
            minion_target_positions_top[i] = this.minion_target_objects_top[i].transform.position;
        }
        for(int i = 0; i < this.minion_target_objects_mid.Length; i++) {
            minion_target_positions_mid[i] = this.minion_target_objects_mid[i].transform.position;
        }
    }

    // Update is called once per frame
    void Update() {
        if(Time.time - last_spawn > this.minion_spawn_duration) {
            if(PhotonNetwork.isMasterClient) {
                StartCoroutine(SpawnMinions());
            }
            // Resets the timer on every client, not only on the master, so the spawn schedule
            // stays the same on all of them.
            last_spawn = Time.time;
        }
    }
    /// <summary>
    /// Each pass spawns one minion per lane and waits a second, so a wave of n minions takes about
    /// n seconds to come out. Spawn points 0, 1 and 2 are top, mid and bot.
    /// </summary>
    IEnumerator SpawnMinions() {
        for(int i = 0; i < minion_per_wave; i++) {
            minion min_top = PhotonNetwork.Instantiate(minion_prefab, this.minion_spawn_point[0].transform.position, new Quaternion(), 0).GetComponent<minion>();
            minion min_mid = PhotonNetwork.Instantiate(minion_prefab, this.minion_spawn_point[1].transform.position, new Quaternion(), 0).GetComponent<minion>();
            minion min_bot = PhotonNetwork.Instantiate(minion_prefab, this.minion_spawn_point[2].transform.position, new Quaternion(), 0).GetComponent<minion>();


            // Each minion gets its own arrays, so the minions of a wave do not share one array
            // object.
            min_bot.target_positions = new Vector3[this.minion_target_objects_bot.Length];
            min_bot.target_objects = new GameObject[this.minion_target_objects_bot.Length];
            min_top.target_positions = new Vector3[this.minion_target_objects_top.Length];
            min_top.target_objects = new GameObject[this.minion_target_objects_top.Length];
            min_mid.target_positions = new Vector3[this.minion_target_objects_mid.Length];
            min_mid.target_objects = new GameObject[this.minion_target_objects_mid.Length];

            for(int j = 0; j < minion_target_objects_bot.Length; j++) {
                min_bot.target_objects[j] = this.minion_target_objects_bot[j];
                min_bot.target_positions[j] = minion_target_positions_bot[j];
            }
            for(int j = 0; j < minion_target_objects_top.Length; j++) {
                min_top.target_objects[j] = this.minion_target_objects_top[j];
                min_top.target_positions[j] = minion_target_positions_top[j];
            }
            for(int j = 0; j < minion_target_objects_mid.Length; j++) {
                min_mid.target_objects[j] = this.minion_target_objects_mid[j];
                min_mid.target_positions[j] = minion_target_positions_mid[j];
            }
            // Needs at least one waypoint per lane. Setting the path works because this client
            // owns the minions it instantiated, and only the owner runs the waypoint logic in
            // minion.
            min_bot.gameObject.GetComponent<NavMeshAgent>().destination = minion_target_positions_bot[0];
            min_top.gameObject.GetComponent<NavMeshAgent>().destination = minion_target_positions_top[0];
            min_mid.gameObject.GetComponent<NavMeshAgent>().destination = minion_target_positions_mid[0];

            yield return new WaitForSeconds(1);
        }

    }
}
