/*
 * Runs a boss fight: the boss has a health pool, spawns enemies on a timer, and ends the level
 * when it dies. Start turns on the end music, fills health, starts the spawn loop and hides the
 * end panel. TakeDamage lowers health and calls Die at zero or below. Die sets isDead, which stops
 * the spawn loop and blocks any more damage. It then stops the body, switches the music off, shows
 * the end panel and, after 7 seconds, loads build index 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boss : MonoBehaviour
{
    public float MaxHealth = 1000f;
    /// <summary>
    /// Filled from MaxHealth in Start. With the default 1000 and the 50 damage a Bullet deals, the
    /// boss dies on the 20th hit.
    /// </summary>
    private float CurrentHealth;
    public float spawnInterval = 3f;

    public GameObject enemyType1;
    public GameObject enemyType2;
    public int maxEnemies = 10;
    public GameObject EndMusic;

    public Transform spawnPoint;
    private int currentEnemies;

    public Animator animator;
    public bool isDead = false;

    public GameObject panelEndgame;

    public void TakeDamage(float damage)
    {
        if (isDead) return;  

        CurrentHealth -= damage;
        Debug.Log("deal" + damage + " , " + CurrentHealth);
        if (CurrentHealth <= 0)
        {
            Die();
        }
    }

    void Start()
    {
        EndMusic.SetActive(true);
        CurrentHealth = MaxHealth;
        StartCoroutine(SpawnEnemies());
        panelEndgame.SetActive(false);
    }

    public virtual void Die()
    {
        // The guard keeps the end panel and the scene load from being started a second time.
        if (isDead) return; 
        isDead = true;

        if (animator != null)
        {
            animator.SetTrigger("Die");
        }

        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // The 10-second delay outlasts the 7-second wait in ToNextEnd. Coroutines stop when their
        // object is destroyed, so a shorter delay would cancel the scene load.
        Destroy(gameObject, 10f);
        EndMusic.SetActive(false);
        panelEndgame.SetActive(true);
        StartCoroutine(ToNextEnd());


    }
    IEnumerator ToNextEnd()
    {
        yield return new WaitForSeconds(7);
        SceneManager.LoadSceneAsync(3);
    }

    IEnumerator SpawnEnemies()
    {
        // isDead is checked once per pass, so after Die the loop ends at its next wake-up without
        // spawning again.
        while (!isDead)
        {
            if (currentEnemies < maxEnemies)
            {
                SpawnEnemy();
            }
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    void SpawnEnemy()
    {
        if (isDead) return;  

        // Random.value lies between 0 and 1, so each prefab is picked about half the time.
        GameObject enemyPrefab = (Random.value < 0.5f) ? enemyType1 : enemyType2;
        Instantiate(enemyPrefab, spawnPoint.position, Quaternion.identity);
        currentEnemies++;
    }
}
