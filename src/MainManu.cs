/*
 * Handles menu and shop buttons: scene loads by build index, quitting, clearing saved data and
 * buying upgrades. The coin balance lives in the static CoinKeeper.CoinRemaining, which survives
 * scene loads but not an app restart, and Update shows it every frame. Each purchase costs 50
 * coins and adds 10 to a saved maximum, which HPBar or Oxygen reads in its next Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainManu : MonoBehaviour
{
    public TextMeshProUGUI CoinText;
    private CoinKeeper coinbalance;
    public void PlayGame()
    {
        SceneManager.LoadSceneAsync(4);
    }
    public void assasinngonigga()
    {
        SceneManager.LoadSceneAsync(0);
    }
    public void Shopmammba()
    {
        SceneManager.LoadSceneAsync(2);
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void SetZero()
    {

        // Removes every key, including MaxOxygen and PlayerMaxHP, so their next reads fall back to
        // 120 and 100. The static coin balance is left unchanged.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Debug.Log("Shop Reset! All values cleared.");
    }
    public void Cheats()
    {
        CoinKeeper.CoinRemaining += 500;
    }
    public void Update()
    {
        CoinText.text = CoinKeeper.CoinRemaining.ToString();
    }

    public void BuyAir()
    {
        // Example: a balance of 120 allows two purchases, leaving 20, and a third is refused.
        if (CoinKeeper.CoinRemaining >= 50)
        {
            CoinKeeper.CoinRemaining -= 50;


            // This default matches the one in Oxygen.Start, so the first purchase yields 130.
            int currentMaxAir = PlayerPrefs.GetInt("MaxOxygen", 120);
            currentMaxAir += 10;
            PlayerPrefs.SetInt("MaxOxygen", currentMaxAir);
            PlayerPrefs.Save();

            Debug.Log("New Max Oxygen: " + currentMaxAir);
        }
    }
    public void BuyHealth()
    {
        if (CoinKeeper.CoinRemaining >= 50)
        {
            CoinKeeper.CoinRemaining -= 50;

            // This default matches the one in HPBar.Start, so the first purchase yields 110.
            int currentHealth = PlayerPrefs.GetInt("PlayerMaxHP", 100);
            currentHealth += 10;
            PlayerPrefs.SetInt("PlayerMaxHP", currentHealth);
            PlayerPrefs.Save();

            Debug.Log("New Max HP: " + currentHealth);
        }
    }


}
