using TMPro;
using UnityEngine;

/// <summary>
/// Holds the coin count in a static field, shared by all scenes.
/// </summary>
public class CoinKeeper : MonoBehaviour
{
    public static CoinKeeper instance;
    /// <summary>
    /// The coin count is not saved, so it is 0 after each restart.
    /// </summary>
    public static int CoinRemaining;
    // Start is called before the first frame update
    void Start()
    {
        
    }

  

    // Update is called once per frame
    void Update()
    {

    }
}
