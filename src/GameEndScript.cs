/*
 * Hides panelFadein when the scene starts; Update does nothing.
 */
using UnityEngine;

public class GameEndScript : MonoBehaviour
{

    public GameObject panelFadein;
    public GameObject Camera;
    public Boss boss;
  
    void Start()
    {

        panelFadein.SetActive(false);
    }


    void Update()
    {

    }



}
