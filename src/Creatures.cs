/*
 * Walks a creature back and forth along x. Update drives Move each frame, and a coroutine reverses
 * the direction every few seconds. Creature 0 also gets repeating one-second speed bursts, which a
 * hit can start at once. In PVP only the master client runs the movement and timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Creatures : MonoBehaviour {
    public Player creature;
    public int creatureIndex;
    bool bDead;
    bool bDamaged;
    bool bDash;
    Vector3 pos;
    float Dashtimer;
    // Start is called before the first frame update
    void OnEnable() {
        if (GameEngine.mode == GameEngine.GameMode.PVP && !Photon.Pun.PhotonNetwork.IsMasterClient) {
            return;
        }
        StartCoroutine(ChangeDirection());
        if (creatureIndex == 0) {
            // DashTimer is started by name so that Damaged can stop and restart it with
            // StopCoroutine("DashTimer").
            StartCoroutine("DashTimer");
        }
    }

    public void SetDirection() {
        int num = Random.Range(0, 2);
        if (num == 0) {
            creature.Speed *= 1f;
        } else {
            creature.Speed *= -1f;
        }
    }

    private void Update() {
        Move();
    }

    void Move() {
        if (GameEngine.mode == GameEngine.GameMode.PVP && !Photon.Pun.PhotonNetwork.IsMasterClient) {
            return;
        }
        if (!bDead && !creature.bRooted && !creature.bStuned) {
            transform.Translate(creature.Speed * Time.deltaTime, 0, 0, Space.Self);
            // Past x = ±17 the speed is flipped only when it still points outward, so a creature
            // that is already past the edge but heading back is not flipped again every frame.
            if (transform.position.x < -17f) {
                if (creature.Speed < 0) {
                    creature.Speed *= -1;
                }
            } else if (transform.position.x > 17f) {
                if (creature.Speed > 0) {
                    creature.Speed *= -1;
                }
            }

            // Facing follows the sign of the speed: moving right mirrors the sprite with an x
            // scale of -1.
            if (creature.Speed > 0) {
                transform.localScale = new Vector3(-1, 1, 1);
            } else {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    IEnumerator ChangeDirection() {
        while (!bDead) {
            float timer = Random.Range(5f, 12f);
            yield return new WaitForSeconds(timer);
            creature.Speed *= -1;
        }
    }

    IEnumerator DashTimer() {
        // A damaged creature waits zero seconds, so a hit starts the burst at once; otherwise the
        // wait is 4 to 8 seconds.
        if (!bDamaged) {
            Dashtimer = Random.Range(4, 8f);
        } else {
            Dashtimer = 0;
        }
        yield return new WaitForSeconds(Dashtimer);
        bDash = true;
        creature.item_speedUp = 400;
        creature.StatSetting();
        yield return new WaitForSeconds(1f);
        creature.item_speedUp = 0;
        creature.StatSetting();
        bDamaged = false;
        bDash = false;
        // The coroutine restarts itself, so bursts repeat for as long as the object stays active.
        StartCoroutine("DashTimer");
    }

    public void Damaged() {
        // Hits during a burst are ignored, so the burst is not cut short and restarted.
        if (creatureIndex == 0 && !bDash) {
            StopCoroutine("DashTimer");
            bDamaged = true;
            StartCoroutine("DashTimer");
        }
    }
}
