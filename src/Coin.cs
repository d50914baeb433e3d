using UnityEngine;

/// <summary>
/// Holds no logic; coin behaviour lives elsewhere.
/// </summary>
public class Coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
