using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Story scene: on click it shows a black panel, waits, then loads build index 5.
/// </summary>
public class Scene1 : MonoBehaviour
{
    public GameObject PanelFadedBlack;

    void Start()
    {
        PanelFadedBlack.SetActive(false);
    }
    void Update()
    {
        // The shown panel marks a change already begun, so later clicks start no second load.
        if (Input.GetMouseButtonDown(0) && !PanelFadedBlack.activeSelf)
        {
            PanelFadedBlack.SetActive(true);
            StartCoroutine(changescene());
        }
    }
    IEnumerator changescene()
    {
        // Scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(3);
        SceneManager.LoadSceneAsync(5 );
    }

}
