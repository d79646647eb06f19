/*
 * Works as a kill zone: a player who touches it loses all points and the camera stops following,
 * and an enemy who touches it dies too.
 */
using UnityEngine;

public class GameOverArea : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
            CameraMovement cam = go.GetComponent<CameraMovement>();
            // Turning off CameraMovement leaves the camera where it is instead of following the
            // player.
            cam.enabled = false;
            // int.MaxValue takes any positive hit points to zero or below in one hit; for example,
            // 100 - 2147483647 is -2147483547.
            other.gameObject.GetComponent<PlayerHealth>().TakeDamage(int.MaxValue, transform.position);
        }
        else if (other.CompareTag("Enemy"))
        {
            other.gameObject.GetComponent<EnemyHealth>().TakeDamage(int.MaxValue, transform.position);
        }
    }
}
