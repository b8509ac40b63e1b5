/*
 * A tower that fires bullet projectiles at its current target no more than once per
 * attack_duration. It syncs its HP and attack damage over Photon.
 */
using UnityEngine;
using System.Collections;

public class tower : battle_unit, IPunObservable {
    public GameObject tower_bullet;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    public override IEnumerator attack(int atk) {
        // Calls made before attack_duration has passed since the last shot do nothing, so frequent
        // calls cannot raise the fire rate.
        if(Time.time - last_attack > attack_duration) {
            // The bullet starts 15 units above the tower.
            GameObject bullet_obj = Instantiate(tower_bullet, this.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
            bullet B = bullet_obj.GetComponent<bullet>();
            B.fly_target = this.atk_target;
            B.dmg = atk;
            B.attacker = this.gameObject;
            this.last_attack = Time.time;
        }
        yield return new WaitForSeconds(0);
    }
    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if(stream.isWriting) {
            stream.SendNext(this.current_hp);
            stream.SendNext(this.atk);
        } else {
            // Reads must follow the write order: HP first, then atk.
            this.current_hp = (float)stream.ReceiveNext();
            this.atk = (int)stream.ReceiveNext();
        }
    }

}
