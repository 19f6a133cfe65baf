/*
 * Deactivates this ball when a sword hits it, after moving the HitShield object here and playing
 * its particle burst.
 */
using UnityEngine;

public class LightnightChargingBall : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name.Contains("Sword"))
        {
            var circle = GameObject.Find("HitShield").transform;
            circle.position = transform.position;
            circle.particleSystem.Play();

            gameObject.SetActive(false);
        }
    }
}
