/*
 * Tracks player health against a maximum read from the PlayerPrefs key PlayerMaxHP, which
 * MainManu.BuyHealth raises. Each frame, Update counts down hcd and removes 10 HP whenever the
 * Oxygen component on the same object is empty and the countdown has run out. It then clamps
 * health at zero and copies it to the slider. That Oxygen component must exist, or Update fails on
 * its first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBar : MonoBehaviour
{
    public static HPBar instance;
    public Slider Slider;
    public float maxhp;
    public float currenthp;
    public float hithp;
    Oxygen oxygen;
    /// <summary>
    /// Damage cooldown in seconds. It starts at 2, and each oxygen hit resets it to 1.5.
    /// </summary>
    public float hcd = 2f;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        oxygen = GetComponent<Oxygen>();
        // Stored as an int by MainManu.BuyHealth, with 100 as the default when the key is missing.
        maxhp = PlayerPrefs.GetInt("PlayerMaxHP", 100);
        currenthp = maxhp;
        if (Slider != null)
        {
            Slider.maxValue = maxhp;
            Slider.value = currenthp;
        }



    }

    // Update is called once per frame
    void Update()
    {
        // hcd keeps falling while oxygen remains, so the first hit lands on the frame oxygen
        // reaches zero.
        hcd-= Time.deltaTime;
        // Example: with 100 HP and empty oxygen, hits land at 0, 1.5, 3 seconds and so on,
        // reaching 0 HP at 13.5 seconds.
        if(oxygen.currentoxygen <= 0 && hcd <= 0)
        {
            currenthp -= 10;
            hcd = 1.5f;
        }
        if(currenthp< 0)
        {
            currenthp = 0;
        }
        if (Slider != null)
        {
            Slider.value = currenthp;
        }

    }
    public void AddHp(float amount)
    {
        currenthp += amount;
        // Example: with max 100 and 95 HP, AddHp(20) gives 115, which is capped at 100.
        if (currenthp > maxhp)
        {
            currenthp = maxhp;
        }
        if (Slider !=null)
        {
            Slider.value= currenthp;
        }
    }
    public void Hphurt(float amount)
    {
        currenthp -= amount;
        if(currenthp > maxhp)
        {
            currenthp = maxhp;
        }
        if (Slider != null)
        {
            Slider.value = currenthp;
        }
    }
    /// <summary>
    /// Raising the maximum also refills health to it. With max 100 and 40 HP, AddmaxHp(10) leaves
    /// both at 110.
    /// </summary>
    public void AddmaxHp(float amount)
    {
        maxhp += amount;
        if (currenthp < maxhp)
        {
            currenthp = maxhp;
        }
        if (Slider != null)
        {
            Slider.maxValue = maxhp;
            Slider.value = currenthp;
        }
    }
}
