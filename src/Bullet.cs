/*
 * Base for moving projectiles. On enable it faces angle, turned -90° for player 0 or +90° for
 * player 1. Each frame it moves along Dir at speed units per second while bShoot is true. After 2
 * seconds it clears p, e and bShoot and deactivates itself.
 */
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int champNum, skillNum;
    public Vector2 Dir;
    public float angle;
    public SpriteRenderer BulletImage;
    public bool bShoot, bCrit;
    public float speed;
    public Player p, e; //e = target
    public PhotonView viewer;

    void OnEnable()
    {
        if (p.Player_Index == 0) transform.rotation = Quaternion.Euler(0, 0, angle - 90);
        else if (p.Player_Index == 1) transform.rotation = Quaternion.Euler(0, 0, angle + 90);

        StartCoroutine(InActive());
    }

    void Update()
    {
        Move(Dir);
    }

    public void Move(Vector2 Dir)
    {
        if (bShoot)
            transform.position = new Vector3(transform.position.x + Dir.x * Time.deltaTime * speed, transform.position.y + Dir.y * Time.deltaTime * speed, 0);
    }

    IEnumerator InActive()
    {
        yield return new WaitForSeconds(2);
        p = null; 
        e = null;
        bShoot = false;
        gameObject.SetActive(false);
    }
}
