/*
 * Raises OnEnemyDeath when its object is destroyed, which includes destruction during a scene
 * unload.
 */
using UnityEngine;

public class EnemyDeathHandler : MonoBehaviour
{
    public event System.Action OnEnemyDeath;

    private void OnDestroy()
    {
        OnEnemyDeath?.Invoke();
    }
}
