/*
 * Tests the level's combat through the host. Each test builds the Level scene with helpers from
 * Play, places enemies or bullets, and steps fixed 1/60 s frames with Program.Frame and
 * Program.Run. It then checks health, animator triggers, object counts by name, the scene index
 * and console output. Melee and Ranged are the boss's enemy prefabs, so changing a field on them
 * changes every copy spawned afterwards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests : Play
{
    /// <summary>
    /// These objects sit outside the scene, so Count and FindObjectsOfType never see them, only
    /// their spawned copies.
    /// </summary>
    static GameObject Melee => Find<Boss>().enemyType1;
    static GameObject Ranged => Find<Boss>().enemyType2;

    static GameObject Shoot(Vector3 at)
    {
        // The bullet sits on its target with the default radius 0.5, so the next frame's overlap
        // check sees distance 0 < 1 and both sides get OnTriggerEnter2D.
        GameObject bullet = new GameObject("Bullet");
        bullet.transform.position = at;
        bullet.AddComponent<Collider2D>();
        bullet.AddComponent<Bullet>();
        return bullet;
    }

    [Fact]
    public void A_bullet_deals_10_to_Enemy1_kills_Enemy2_and_deals_50_to_the_boss()
    {
        Load(1, () =>
        {
            Find<Boss>().maxEnemies = 0;
            Find<Boss>().MaxHealth = 50;
        });
        Enemy1 melee = Spawn<Enemy1>(Melee, -5, 5);
        Enemy2 ranged = Spawn<Enemy2>(Ranged, -5, -5);
        // One frame first lets the spawned enemies run Start before the bullets arrive.
        Program.Frame();
        Shoot(melee.transform.position);
        Shoot(ranged.transform.position);
        Shoot(Find<Boss>().transform.position);
        Program.Frame();
        // An expected 30 after one hit of 10 means Enemy1 starts at 40, which agrees with it dying
        // on the fourth hit in a later test.
        Assert.Equal(30, melee.CurrentHealth);
        Assert.Equal("Die", ranged.animator.lastTrigger);
        Assert.True(Find<Boss>().isDead);
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void A_bullet_passes_through_the_player_is_used_up_by_a_wall_and_expires()
    {
        QuietLevel();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(-6, 6, 0);
        wall.AddComponent<Collider2D>();
        Shoot(Vector3.zero);
        Shoot(wall.transform.position);
        Program.Frame();
        // The bullet on the player survives the frame, and the one on the wall does not.
        Assert.Equal(1, Count("Bullet"));
        Program.Run(2);
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void Enemy1_dies_on_the_fourth_hit_drops_a_coin_and_oxygen_and_ignores_later_damage()
    {
        QuietLevel();
        // Setting the oxygen drop chance to 1 makes the drop certain, so the oxygen count below
        // does not depend on the random value.
        Melee.GetComponent<Enemy1>().dropChanceOxygen = 1;
        Enemy1 enemy = Spawn<Enemy1>(Melee, -5, 5);
        Program.Frame();
        for (int hit = 0; hit < 3; hit++) enemy.TakeDamage(10);
        Assert.Null(enemy.animator.lastTrigger);
        enemy.TakeDamage(10);
        // A fifth hit after death must change nothing: still one coin and one oxygen drop.
        enemy.TakeDamage(10);
        Program.Frame();
        Assert.Equal("Die", enemy.animator.lastTrigger);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(1, Count("CoinDrop"));
        Assert.Equal(1, Count("OxygenDrop"));
        Program.Run(1);
        Assert.Equal(0, Count("Enemy1"));
    }

    [Fact]
    public void Enemy1_chases_the_player_facing_it_and_stands_still_within_attack_radius()
    {
        QuietLevel();
        Enemy1 chaser = Spawn<Enemy1>(Melee, -5, 0);
        Enemy1 close = Spawn<Enemy1>(Melee, 0, 1);
        Program.Run(1);
        // A move from -5 to -3 over 60 frames is 2 units per second toward the player at the
        // origin.
        Assert.Equal(-3, chaser.transform.position.x, 0.05);
        Assert.True(chaser.GetComponent<SpriteRenderer>().flipX);
        // An enemy one unit from the player stays exactly in place, so no velocity was applied to
        // it.
        Assert.Equal(1, close.transform.position.y);
    }

    [Fact]
    public void Enemy1_wandering_sidesteps_an_obstacle_ahead()
    {
        QuietLevel();
        GameObject obstacle = new GameObject("Rock") { layer = Program.ObstacleLayer };
        obstacle.transform.position = new Vector3(-5, 0, 0);
        obstacle.AddComponent<Collider2D>();
        Enemy1 enemy = Spawn<Enemy1>(Melee, -6, 0);
        // An interval of half a step makes the enemy pick a new wander direction in the very first
        // frame. The expected drop in y of 2 × 1/60 ≈ 0.033, with x unchanged, is a sidestep at 2
        // units per second.
        enemy.switchInterval = Program.Step / 2;
        Program.Frame();
        Assert.Equal(-6, enemy.transform.position.x, 0.001);
        Assert.Equal(-2 * Program.Step, enemy.transform.position.y, 0.001);
    }

    [Fact]
    public void Enemy2_fires_at_the_player_every_fireRate_seconds_and_dies_at_one_hit_with_its_drops()
    {
        QuietLevel();
        Ranged.GetComponent<Enemy2>().dropChanceOxygen = 0;
        Enemy2 enemy = Spawn<Enemy2>(Ranged, -10, 0);
        Spawn<Enemy2>(Ranged, 0, 1);
        Program.Frame();
        // Both enemies are in the scene, but only one bullet exists after the first frame, a
        // second after 2.1 s and not at 1.9 s, so the fire interval is 2 s.
        Assert.Equal(1, Count("EnemyBullet"));
        Program.Run(1.9f);
        Assert.Equal(1, Count("EnemyBullet"));
        Program.Run(0.2f);
        Assert.Equal(2, Count("EnemyBullet"));
        Assert.All(Object.FindObjectsOfType<Rigidbody2D>().Where(body => body.gameObject.name == "EnemyBullet"),
            body => Assert.Equal(10, body.velocity.x, 0.01));
        enemy.TakeDamage(1);
        enemy.TakeDamage(1);
        Program.Frame();
        Assert.Equal("Die", enemy.animator.lastTrigger);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(1, Count("CoinDrop"));
        Assert.Equal(0, Count("OxygenDrop"));
        Program.Run(1);
        // The one Enemy2 left is the second one spawned, so the dead one is removed within a
        // second.
        Assert.Equal(1, Count("Enemy2"));
    }

    [Fact]
    public void MoveEnemy_sets_the_rigidbody_velocity_and_turns_the_enemy_the_way_it_moves()
    {
        QuietLevel();
        Enemy1 melee = Spawn<Enemy1>(Melee, -5, 5);
        IMove ranged = Spawn<Enemy2>(Ranged, -5, -5);
        Program.Frame();
        melee.MoveEnemy(new Vector2(2, 0));
        // Enemy1's RB is a 3D Rigidbody, so the velocity shows in linearVelocity, and a right.x of
        // -1 means the enemy is turned to face left.
        Assert.Equal(2, melee.RB.linearVelocity.x);
        Assert.Equal(1, melee.transform.right.x, 0.001);
        melee.MoveEnemy(new Vector2(-2, 0));
        Assert.Equal(-1, melee.transform.right.x, 0.001);
        ranged.MoveEnemy(new Vector2(-3, 0));
        Assert.Equal(-3, ranged.RB.linearVelocity.x);
        Assert.Equal(-1, ranged.RB.transform.right.x, 0.001);
        Assert.False(ranged.IsFacingRight);
    }

    [Fact]
    public void The_boss_spawns_at_its_spawn_point_every_interval_up_to_maxEnemies()
    {
        Load(1, () => Find<Boss>().maxEnemies = 3);
        // One enemy is already present right after loading, one more after 3 s, and only one more
        // after 9 further seconds, because maxEnemies is 3.
        Assert.Equal(1, Count("Enemy1") + Count("Enemy2"));
        Assert.Equal(Find<Boss>().spawnPoint.position, Object.FindObjectsOfType<EnemyDeathHandler>().Single().transform.position);
        Program.Run(3);
        Assert.Equal(2, Count("Enemy1") + Count("Enemy2"));
        Program.Run(9);
        Assert.Equal(3, Count("Enemy1") + Count("Enemy2"));
    }

    [Fact]
    public void The_boss_plays_music_until_it_dies_then_shows_the_end_panel_and_loads_the_ending_7_seconds_later()
    {
        Load(1, () =>
        {
            Find<Boss>().maxEnemies = 0;
            Find<Boss>().MaxHealth = 100;
        });
        Boss boss = Find<Boss>();
        Assert.True(boss.EndMusic.activeSelf);
        Assert.False(boss.panelEndgame.activeSelf);
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured only around the three hits and restored before any assert, so
        // a failing assert still prints normally.
        Console.SetOut(log);
        boss.TakeDamage(50);
        boss.TakeDamage(50);
        boss.TakeDamage(50);
        Console.SetOut(output);
        // Two log lines for three hits: the third hit, after death, prints nothing.
        Assert.Equal("deal50 , 50" + Environment.NewLine + "deal50 , 0" + Environment.NewLine, log.ToString());
        Assert.Equal("Die", boss.animator.lastTrigger);
        Assert.False(boss.GetComponent<Collider2D>().enabled);
        Assert.False(boss.EndMusic.activeSelf);
        Assert.True(boss.panelEndgame.activeSelf);
        Program.Run(6.9f);
        Assert.Equal(1, Engine.sceneIndex);
        Program.Run(0.2f);
        // The ending scene, index 3, loads between 6.9 s and 7.1 s after death.
        Assert.Equal(3, Engine.sceneIndex);
    }

    [Fact]
    public void An_enemy_raises_its_death_event_when_it_dies_and_when_the_scene_changes()
    {
        QuietLevel();
        Enemy1 dying = Spawn<Enemy1>(Melee, -5, 5);
        Enemy1 living = Spawn<Enemy1>(Melee, -5, -5);
        int deaths = 0;
        dying.GetComponent<EnemyDeathHandler>().OnEnemyDeath += () => deaths++;
        living.GetComponent<EnemyDeathHandler>().OnEnemyDeath += () => deaths++;
        Program.Frame();
        dying.Die();
        Program.Run(1);
        Assert.Equal(1, deaths);
        Press("Pause");
        Press("menu");
        // The second event comes from the living enemy being removed when the pause menu leaves
        // the scene.
        Assert.Equal(2, deaths);
    }
}
