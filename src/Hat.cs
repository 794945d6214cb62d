/*
 * Holds one hat's Inspector data and hands it to the shop, either as four strings (name, price as
 * text, ability, description) or as the price alone.
 */
using UnityEngine;

public class Hat : MonoBehaviour
{
    public string hatName;
    public int price;
    public string hatAbilityDesc;
    [TextArea(3, 5)]
    public string hatDesc;

    public string[] RequestHatInformation()
    {
        // Name, cost, ability, descritption
        string[] hatInfo = new string[4];
        hatInfo[0] = hatName;
        hatInfo[1] = price.ToString();
        hatInfo[2] = hatAbilityDesc;
        hatInfo[3] = hatDesc;

        return hatInfo;
    }

    public int RequestHatPrice()
    {
        return price;
    }
}
