using UnityEngine;

/// <summary>
/// Steering of an enemy through its Rigidbody, turning it to face the way it moves.
/// </summary>
public interface IMove
{
    Rigidbody RB { get; set; }
    bool IsFacingRight { get; set; }
    void MoveEnemy(Vector2 velocity);
    void CheckForLeftRightFacing(Vector2 velocity);
}
