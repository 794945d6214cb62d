/*
 * At Start, spawns a copy of the equipped hat (index from EquippedHatID, 0 if unset) as a child of
 * this object. The copy takes its local position and scale from arrays that share the hat's index.
 * FlipHat mirrors it vertically, and a second call undoes this.
 */
using UnityEngine;

public class PlayerHatInfo : MonoBehaviour
{
    Hat currentHat;
    public Hat[] hats;
    public Vector2[] localPositions;
    public Vector2[] localScales;

    // Start is called before the first frame update
    void Start()
    {
        int currentHatID = PlayerPrefs.GetInt("EquippedHatID");
        // Index 0 is used when the preference was never set, since GetInt defaults to 0.
        currentHat = Instantiate(hats[currentHatID]);

        currentHat.transform.parent = this.transform;
        currentHat.transform.localPosition = localPositions[currentHatID];
        currentHat.transform.localScale = localScales[currentHatID];
    }

    public void FlipHat()
    {
        currentHat.transform.localPosition = new Vector2(currentHat.transform.localPosition.x, -currentHat.transform.localPosition.y);
        currentHat.transform.localScale = new Vector2(currentHat.transform.localScale.x, -currentHat.transform.localScale.y);
    }
}
