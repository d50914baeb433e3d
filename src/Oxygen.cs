/*
 * Keeps an oxygen meter whose maximum comes from the PlayerPrefs key MaxOxygen, which
 * MainManu.BuyAir raises. Update drains oxygenDrainRate units per second, clamps the level at zero
 * and copies it to the slider. HPBar reads currentoxygen and deals damage while it is zero.
 * AddOxygen refills up to the maximum, and AddmaxOxygen raises the maximum and refills to it. With
 * the default 120 and a rate of 1, a full tank lasts 120 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Oxygen : MonoBehaviour
{
    public static Oxygen instance;
    public Slider slider;
    public float maxoxygen;
    public float currentoxygen;

    /// <summary>
    /// Units of oxygen lost per second of scaled game time.
    /// </summary>
    public float oxygenDrainRate = 1;

    public float outoxcooldown = 1f;
    

   

    void Start()
    {
        maxoxygen = PlayerPrefs.GetInt("MaxOxygen", 120);
        currentoxygen = maxoxygen;
        if (slider != null)
        {
            slider.maxValue = maxoxygen;
            slider.value = currentoxygen;
        }

    }

    void Update()
    {


        // Example: at 60 frames per second and a rate of 1, each frame removes about 0.0167.
        currentoxygen -= Time.deltaTime*oxygenDrainRate;
        if(currentoxygen < 0)
        {
            currentoxygen = 0;
        }

        if (slider != null)
        {
            // The slider's maximum is synced every frame, which is how a new maximum from
            // AddmaxOxygen reaches the slider, since that method only sets the value.
            slider.maxValue = maxoxygen;
            slider.value = currentoxygen;
        }
        
    }

    public void AddOxygen(float amount)
    {
        currentoxygen += amount;
        // Example: with max 120 and 110 oxygen, AddOxygen(30) gives 140, which is capped at 120.
        if( currentoxygen > maxoxygen)
        {
            currentoxygen = maxoxygen;
        }
        if (slider != null)
        {
            slider.value = currentoxygen;
        }
    }
    public void OxygenHurt(float amount)
    {
        currentoxygen -= amount;
        if (currentoxygen > maxoxygen)
        {
            currentoxygen = maxoxygen;
        }
        if (slider != null)
        {
            slider.value = currentoxygen;
        }
    }
    public void OxygenExhausted(float amount)
    {
        currentoxygen -= amount;
        if (currentoxygen > maxoxygen)
        {
            currentoxygen = maxoxygen;
        }
        if (slider != null)
        {
            slider.value = currentoxygen;
        }
    }
    public void AddmaxOxygen(float amount)
    {
            // Raising the maximum also refills oxygen to it; with max 120, AddmaxOxygen(10) leaves
            // both at 130.
            maxoxygen += amount;
        if(currentoxygen < maxoxygen)
        {
            currentoxygen = maxoxygen;
        }
         if (slider != null)
        {
            slider.value = currentoxygen;
        }

    }
}
