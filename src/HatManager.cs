/*
 * Treats the array index as the hat ID for reading info and price. DisplayHat shows one hat by
 * first deactivating every active hat, then activating the chosen one. GetCurrentHat reports the
 * index of the first active hat.
 */
using UnityEngine;

public class HatManager : MonoBehaviour
{
    public Hat[] hatsCatalog;

    // Returns hat info to shop with selected hat's index
    public string[] GetHatInfo(int hatID)
    {
        // An ID outside the array throws, as there is no bounds check.
        return hatsCatalog[hatID].RequestHatInformation();
    }

    public int GetHatPrice(int hatID)
    {
        return hatsCatalog[hatID].RequestHatPrice();
    }

    public void DisplayHat(int hatID)
    {
        // Hide all hats not selected
        foreach (Hat hat in hatsCatalog)
        {
            if (hat.gameObject.activeSelf)
            {
                hat.gameObject.SetActive(false);
            }
        }

        // Display desired hat
        hatsCatalog[hatID].gameObject.SetActive(true);
    }

    public int GetCurrentHat()
    {
        int currentHat = 0;

        for (int i = 0; i < hatsCatalog.Length; i++)
        {
            if (hatsCatalog[i].gameObject.activeSelf) 
            { 
                currentHat = i; 
                break;
            }
        }

        // Returns 0 when no hat is active, the same answer as when the first hat is shown.
        return currentHat;
    }
}
