/*
 * Plays the particle system on any Leaves-tagged object that enters this 2D trigger; objects
 * without one are ignored.
 */
using UnityEngine;

public class WindZone : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Leaves" && collision.TryGetComponent(out ParticleSystem effect))
		{
            effect.Play();
		}
    }
}
