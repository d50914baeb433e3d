/*
 * Loads the scene at build index 0 when its public method is called.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public void Damdungdamdai()
    {
        SceneManager.LoadSceneAsync(0);
    }
}
