/*
 * Ezreal mark projectile at 50 units per second that resets its rotation and scale on enable. On
 * hitting the enemy layer, it breaks a Banshee shield or calls Ez_W_Hit, dealing no damage itself,
 * and then deactivates. The Q, E and R projectiles detonate that mark later.
 */
using UnityEngine;

public class Ezreal_W : Bullet
{
    void Start()
    {
        speed = 50;
    }

    void OnEnable()
    {
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == p.enemy.gameObject.layer)
        {
            Player _p = col.GetComponent<Player>();
            if (_p.bBanshee)
            {
                _p.Shield_Banshee.SetActive(false);
                _p.bBanshee = false;
            }
            else
            {
                SoundManager.PlaySound(Global.SFX, 13);
                _p.Ez_W_Hit();
            }
            gameObject.SetActive(false);
        }
    }
}
