/*
 * Destroys the bullet after lifeTime seconds or when it touches anything not tagged Player. An
 * Enemy1 or Enemy2 it touches takes 10 damage and a Boss takes 50. The checks run in that order
 * and stop at the first match.
 */
using JetBrains.Annotations;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float lifeTime = 2f; 

    void Start()
    {
        Destroy(gameObject, lifeTime); 
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.CompareTag("Player"))
        {
            // Destroy takes effect at the end of the frame, so the damage checks below still run
            // for this hit.
            Destroy(gameObject);
        }

        Enemy1 enemy = other.GetComponent<Enemy1>();
        if (enemy != null)
        {
            enemy.TakeDamage(10);
            Destroy(gameObject);
            return;
        }
        Enemy2 enemy2 = other.GetComponent<Enemy2>();
        if (enemy2 != null)
        {
            enemy2.TakeDamage(10);
            Destroy(gameObject);
            return;
        }
       
        Boss boss = other.GetComponent<Boss>();
        if (boss !=null)
        {
            boss.TakeDamage(50);
            Destroy(gameObject);
            return;
        }
    }
}
