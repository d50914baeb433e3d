/*
 * Moves an enemy that alternates between two modes every switchInterval seconds: wandering around
 * obstacles, and heading straight for the player. Start caches components, finds the Player-tagged
 * object and picks a random wander direction. Within attackRadius, Update starts a coroutine and
 * returns early, so the enemy neither moves nor turns. Otherwise it moves in the current mode and
 * flips its sprite to face the player. TakeDamage lowers health, and Die runs once: it plays the
 * death trigger, disables collision, stops the 2D body, rolls for item drops and removes the
 * object after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : MonoBehaviour
{
    /// <summary>
    /// Reset to MaxHealth in Start, so any value set in the inspector is replaced.
    /// </summary>
    public float CurrentHealth;
    public float MaxHealth = 40;
    public float speed = 2f;  
    public float avoidanceRange = 2f;  
    public float attackRadius = 1.5f;  
    /// <summary>
    /// Seconds between mode toggles. Each toggle also picks a new random wander direction.
    /// </summary>
    public float switchInterval = 3f; 
    public float damagePerSecond = 5f;
    public float damageInterval = 1f;
    /// <summary>
    /// Compared against Random.value. A value of 1 drops a coin on nearly every death, and 0.3
    /// drops oxygen on about 30 percent of them.
    /// </summary>
    public float dropChanceCoin = 1f;
    public float dropChanceOxygen = 0.3f;
    public Rigidbody RB;
    public bool IsFacingRight = false;

   
    public Transform player;
    public LayerMask obstacleLayer;
    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// Starts false, so the enemy chases the player during the first interval.
    /// </summary>
    private bool isAvoiding = false;
    private float switchTimer = 0f;
    private float nextDamageTime= 0f;
    private Vector2 randomDirection;
    public Animator animator;
    public GameObject Oxygen;
    public GameObject Coins;
    private bool isDead = false;
    private AudioSource audioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        CurrentHealth = MaxHealth;
        RB = GetComponent<Rigidbody>();
        // Assigns player only when a Player-tagged object exists. Otherwise Update retries every
        // frame while player is null.
        UpdatePlayerReference();
        GenerateRandomDirection();  
        spriteRenderer = GetComponent<SpriteRenderer>(); 
    }
    public void TakeDamage(float damage)
    {
        if (isDead) return;
        CurrentHealth -= damage;
        // Example with MaxHealth 40 and 10-damage hits: health goes 30, 20, 10, 0, so the enemy
        // dies on the fourth hit.
        if (CurrentHealth <= 0)
        {
            Die();
        }
    }

    public virtual void Die()
    {
        if (isDead) return;
        isDead = true;
        if (animator != null)
        {
            animator.SetTrigger("Die");
        }
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        DropItem();
        Destroy(gameObject, 1f);
    }

    private void DropItem()
    {
        // The two rolls are independent, so one death can drop both oxygen and a coin.
        if (Random.value < dropChanceOxygen)
        {
            Instantiate(Oxygen, transform.position, Quaternion.identity);
        }
        if (Random.value < dropChanceCoin)
        {
            Instantiate(Coins, transform.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Turns the enemy by Y rotation rather than by sprite flip; see CheckForLeftRightFacing.
    /// </summary>
    public void MoveEnemy(Vector2 velocity)
    {
        RB.linearVelocity = velocity;
        CheckForLeftRightFacing(velocity);
    }
       
    void Update()
    {
        // A dead enemy stays still through its one-second death delay.
        if (isDead) return;
        // The timer is reset to zero rather than reduced by the interval, so any overshoot past
        // switchInterval is dropped.
        switchTimer += Time.deltaTime; 
        if (switchTimer >= switchInterval)
        {
            isAvoiding = !isAvoiding; 
            switchTimer = 0f; 
            GenerateRandomDirection();
        }


        if (player == null)
        {
            UpdatePlayerReference();
        }


        // While the player is in range, the return skips both movement and the facing check below.
        if (IsPlayerInAttackRange())
        {
            StartCoroutine(PrepareAndAttackPlayer());
            return;
        }
        else
        {
            if (isAvoiding)
            {
                
                AvoidObstacles();
            }
            else
            {
                
                MoveTowardsPlayer();
            }
        }

        // Facing flips the sprite with flipX, which is separate from the Y rotation used by
        // CheckForLeftRightFacing.
        if (player != null)
        {
            if (player.position.x > transform.position.x && !IsFacingRight)
            {
                Flip();
            }
            else if (player.position.x < transform.position.x && IsFacingRight)
            {
                Flip();
            }
        }

    }
        bool IsPlayerInAttackRange()
    {
        if (player == null) return false;

        // Distance is taken in 2D, ignoring z. With the player at (1, 1) and the enemy at the
        // origin, the distance is about 1.41, which is inside the default 1.5 radius.
        float distanceToPlayer = Vector2.Distance(transform.position, player.position);
        return distanceToPlayer <= attackRadius;
    }

    IEnumerator PrepareAndAttackPlayer()
    {
        yield return new WaitForSeconds(1.5f); // Stop for 1.5 seconds
    }

    void MoveTowardsPlayer()
    {
        if (player != null)
        {
            // MoveTowards never passes the target. Each step is speed times frame time, about
            // 0.033 units at speed 2 and 60 frames per second.
            transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
        }
    }

    void AvoidObstacles()
    {
        // The ray follows transform.right, which only CheckForLeftRightFacing rotates; Flip
        // changes flipX and leaves the ray direction alone.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, avoidanceRange, obstacleLayer);

        if (hit.collider != null)
        {
           
            // Perpendicular turns the hit normal 90 degrees counter-clockwise to slide along the
            // surface. A normal of (-1, 0) gives (0, -1), so the enemy moves down along a wall in
            // front of it.
            Vector2 avoidDirection = Vector2.Perpendicular(hit.normal).normalized;
            transform.position += (Vector3)avoidDirection * speed * Time.deltaTime;
        }
        else
        {
            // Moving randomly if nothing is in the way
            transform.position += (Vector3)randomDirection * speed * Time.deltaTime;
        }
    }

    void GenerateRandomDirection() // Create random path
    {
        
        float randomAngle = Random.Range(0f, 360f);

        
        randomDirection = new Vector2(Mathf.Cos(randomAngle), Mathf.Sin(randomAngle)).normalized;
    }

    /// <summary>
    /// FindGameObjectWithTag returns an active object tagged Player, or null if there is none.
    /// </summary>
    void UpdatePlayerReference()
    {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            player = playerObj.transform;
        }
    }

    /// <summary>
    /// Turns only when the sign of the x velocity disagrees with IsFacingRight: Y 180 faces left
    /// and Y 0 faces right. An x velocity of zero changes nothing.
    /// </summary>
    public void CheckForLeftRightFacing(Vector2 velocity)
    {
        if (IsFacingRight && velocity.x < 0f)
        {
            Vector3 rotator = new Vector3(this.transform.rotation.x, 180f, this.transform.rotation.z);
            transform.rotation = Quaternion.Euler(rotator);
            IsFacingRight = !IsFacingRight;
        }
        else if (!IsFacingRight && velocity.x > 0f)
        {
            Vector3 rotator = new Vector3(this.transform.rotation.x, 0f, this.transform.rotation.z);
            transform.rotation = Quaternion.Euler(rotator);
            IsFacingRight = !IsFacingRight;
        }
    }
    /// <summary>
    /// Shares IsFacingRight with CheckForLeftRightFacing, but flips the sprite through flipX
    /// instead of rotating the object.
    /// </summary>
    void Flip()
    {
        IsFacingRight = !IsFacingRight;
        spriteRenderer.flipX = !spriteRenderer.flipX; // Flip sprite
    }
}
