/*
 * Moves a networked lane minion. The owning client steers the NavMeshAgent from waypoint to
 * waypoint. Other clients set the transform toward the pose received through the Photon stream.
 * The child detect_range decides when the minion is busy fighting, and while it is, the owner
 * holds off advancing to the next waypoint.
 */
using UnityEngine;
using UnityEngine.AI;

public class minion : Photon.PunBehaviour, IPunObservable {
    public GameObject[] target_objects;
    public Vector3[] target_positions;
    /// <summary>
    /// Index into both target arrays, which nexus fills to the same length.
    /// </summary>
    private int target_index;
    private NavMeshAgent nav;
    private Animator anm;
    private Rigidbody rb;
    private Vector3 target_syn_pos;
    private Quaternion target_syn_rot;
    private bool initSpawn = true;
    public Vector3 Debug_target;
    public Vector3 Debug_init_target;
    public bool Debug_target_locked;

    /// <summary>
    /// Reads must follow the write order: position, rotation, velocity.
    /// </summary>
    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if(stream.isWriting) {
            stream.SendNext(rb.position);
            stream.SendNext(rb.rotation);
            stream.SendNext(rb.velocity);

        } else {
            target_syn_pos = (Vector3)stream.ReceiveNext();
            target_syn_rot = (Quaternion)stream.ReceiveNext();
            rb.velocity = (Vector3)stream.ReceiveNext();

            // Received position is projected forward by the transit time: with velocity (2,0,0)
            // and a lag of 0.1 s, the target moves 0.2 along x.
            float lag = Mathf.Abs((float)(PhotonNetwork.time - info.timestamp));
            target_syn_pos += rb.velocity * lag;
        }
        // Set false after any serialize call, sending or receiving, so remote copies snap to the
        // first received pose and move smoothly afterwards.
        initSpawn = false;
    }

    // Use this for initialization
    void Awake () {
        nav = this.GetComponent<NavMeshAgent>();
        anm = this.GetComponent<Animator>();
        rb = this.GetComponent<Rigidbody>();
        anm.SetBool("walk", true);
        // Until the first stream update, a remote copy holds the pose it was spawned with.
        target_syn_pos = this.transform.position;
        target_syn_rot = this.transform.rotation;
    }

    // Update is called once per frame
    void Update () {
        if(photonView.isMine) {
            // The owner moves to the next waypoint only when it is within 20 units of the current
            // one, that waypoint's object is gone or unset, and it is not fighting.
            if(Vector3.Distance(this.transform.position, target_positions[target_index]) < 20 && !target_objects[target_index] && !this.GetComponentInChildren<detect_range>().target_locked) {
                if(target_index < target_positions.Length - 1) {
                    nav.destination = target_positions[++target_index];
                } else {
                    // At the last waypoint the minion stops walking and holds its position.
                    anm.SetBool("walk", false);
                    nav.destination = this.transform.position;
                }
            }
        } else {
            if(initSpawn) {
                this.transform.position = target_syn_pos;
                this.transform.rotation = target_syn_rot;
            } else {
                // Each frame moves at most 10 units and turns at most 10 degrees toward the synced
                // pose, independent of frame time.
                this.transform.position = Vector3.MoveTowards(this.transform.position, target_syn_pos, 10f);
                this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, target_syn_rot, 10f);
            }
        }
        Debug_target = this.nav.destination;
        Debug_init_target = this.GetComponentInChildren<detect_range>().init_dest;
        Debug_target_locked = this.GetComponentInChildren<detect_range>().target_locked;
    }
}
