/*
 * Drives a shooting enemy with the same wander-or-chase movement as Enemy1. Every switchInterval
 * seconds it toggles between sidestepping obstacles or drifting randomly, and heading straight for
 * the player. Outside attackRadius it faces the player and fires a bullet at it every fireRate
 * seconds. Inside that radius, Update returns early, so it neither moves, turns nor fires.
 * TakeDamage runs the death sequence once: it plays the death trigger, disables collision, stops
 * the 2D body, rolls for drops and removes the object after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy2 : MonoBehaviour, IMove
{
    public Transform player;
    public float speed = 2f;
    public float avoidanceRange = 2f;
    public float attackRadius = 1.5f;
    public float switchInterval = 3f;
    public LayerMask obstacleLayer;
    private bool isAvoiding = false;
    private float switchTimer = 0f;
    private Vector2 randomDirection;
    /// <summary>
    /// The prefab needs a Rigidbody2D, since Shoot sets its velocity.
    /// </summary>
    public GameObject bulletPrefab;
    public Transform firePoint;
    public float bulletSpeed = 10f;
    /// <summary>
    /// Seconds between shots, not shots per second: a value of 2 means one shot every two seconds.
    /// </summary>
    public float fireRate = 2f;
    /// <summary>
    /// Starts at zero, so the first shot comes on the first Update that reaches the fire check.
    /// </summary>
    private float nextFireTime = 0f;
    public float CurrentHealth { get; set; }
    /// <summary>
    /// The field-targeted SerializeField exposes the auto-property's backing field, which lets
    /// MaxHealth be edited in the inspector.
    /// </summary>
    [field: SerializeField] public float MaxHealth { get; set; } = 100; public Rigidbody RB { get; set; }
    public bool IsFacingRight { get; set; } = true;
    private SpriteRenderer spriteRenderer;
    public Animator animator;
    public GameObject Oxygen;
    public GameObject Coins;
    public float dropChanceCoin = 1f;
    public float dropChanceOxygen = 0.3f;

    private bool isDead = false;
    public void TakeDamage(float damage)
    {
        // Repeated hits during the one-second removal delay return here without effect.
        if (isDead) return;
        isDead = true;
        { animator.SetTrigger("Die"); }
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
    void Start()
    {
        CurrentHealth = MaxHealth;
        // Assigned in Start and used by MoveEnemy to set the body's velocity.
        RB = GetComponent<Rigidbody>();
        UpdatePlayerReference();
        GenerateRandomDirection();
        spriteRenderer = GetComponent<SpriteRenderer>();

    }
    public void MoveEnemy(Vector2 velocity)
    {
        RB.linearVelocity = velocity;
        CheckForLeftRightFacing(velocity);
    }
    void Update()
    {

        // A dead enemy neither moves nor fires through its one-second death delay.
        if (isDead) return;
        // The timer is reset to zero rather than reduced, so any overshoot past switchInterval is
        // dropped.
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
        // This return also skips the fire check, so shots only happen while the player is outside
        // attackRadius.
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

        // Firing is scheduled against the game clock: a shot at 4.0 seconds sets the next for 6.0.
        // A shot that falls due while in range fires on the first frame out of range.
        if (Time.time >= nextFireTime)
        {
            Shoot();
            nextFireTime = Time.time + fireRate; 
        }
    }
    bool IsPlayerInAttackRange()
    {
        if (player == null) return false;

        float distanceToPlayer = Vector2.Distance(transform.position, player.position);
        return distanceToPlayer <= attackRadius;
    }

    IEnumerator PrepareAndAttackPlayer()
    {
        yield return new WaitForSeconds(1.5f); 
    }
    void Shoot()
    {
        // The search only decides whether to shoot; the aim below uses the cached player field.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj == null)
        {
            Debug.LogWarning("Player not found!");
            return;
        }
        // Normalizing makes the bullet speed equal bulletSpeed at any distance. A target 3 right
        // and 4 up gives (0.6, 0.8) and a velocity of (6, 8) at speed 10.
        Vector2 direction = (player.transform.position - transform.position).normalized;
        GameObject projectile = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);
        Rigidbody2D rb = projectile.GetComponent<Rigidbody2D>();
        rb.velocity = direction * bulletSpeed;
        // Atan2 measures the angle from the positive x axis: (0.6, 0.8) gives about 53.13 degrees.
        // Rotating about z points the bullet along its flight.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        projectile.transform.rotation = Quaternion.Euler(0, 0, angle);
    }
    void MoveTowardsPlayer()
    {
        if (player != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
        }
    }
    void AvoidObstacles()
    {
        // The ray follows transform.right, which only CheckForLeftRightFacing rotates; Flip leaves
        // it alone.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, avoidanceRange, obstacleLayer);
        if (hit.collider != null)
        {
            // Perpendicular turns the normal 90 degrees counter-clockwise, so the enemy slides
            // along the surface it hit.
            Vector2 avoidDirection = Vector2.Perpendicular(hit.normal).normalized;
            transform.position += (Vector3)avoidDirection * speed * Time.deltaTime;
        }
        else
        {
            transform.position += (Vector3)randomDirection * speed * Time.deltaTime;
        }
    }
    void GenerateRandomDirection()
    {
        float randomAngle = Random.Range(0f, 360f);
        randomDirection = new Vector2(Mathf.Cos(randomAngle), Mathf.Sin(randomAngle)).normalized;
    }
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
    /// and Y 0 faces right.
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
    /// Shares IsFacingRight with CheckForLeftRightFacing, but changes flipX instead of the
    /// rotation.
    /// </summary>
    void Flip()
    {
        IsFacingRight = !IsFacingRight;
        spriteRenderer.flipX = !spriteRenderer.flipX; // Flip sprite
    }
}
