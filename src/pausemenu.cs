/*
 * Has empty Start and Update methods, so adding it to an object changes nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pausemenu : MonoBehaviour
{

    void Start ()
    {

    }
	void Update ()
    {

    }
}
