using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectController : MonoBehaviour {
    public bool bDestroy;
    public Animator anim;
    public ParticleSystem particle;
    float time = 0;
    // Start is called before the first frame update
    void OnEnable() {
        if (anim != null) {
            time = anim.GetCurrentAnimatorStateInfo(0).length;
        } else {
            // Without an animator, the wait is the particle duration plus its longest start
            // lifetime, so the last particles finish first.
            time = particle.main.duration + particle.main.startLifetime.constantMax;
        }
        StartCoroutine(DisableObject(time));
    }

    IEnumerator DisableObject(float time) {
        // The wait uses scaled time, so a paused game holds the effect.
        yield return new WaitForSeconds(time);
        if (bDestroy) {
            Destroy(gameObject);
        }else if(this.gameObject.activeInHierarchy){
            this.gameObject.SetActive(false);
        }
    }
}
