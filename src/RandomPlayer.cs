/*
 * Picks a random boots, hair and skin variant once at start by enabling the matching child object.
 */
using UnityEngine;

public class RandomPlayer : MonoBehaviour
{
    private int numBootOptions = 3;
    private int bootsSelection;

    private int numHairOptions = 4;
    private int hairSelection;

    private int numSkinOptions = 5;
    private int skinSelection;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so this yields 1 to 3. Variant 1 leaves
        // the children as they are. Any other choice hides the 01 child and shows the one named
        // with that number; for example, 3 shows Boots03.
        bootsSelection = UnityEngine.Random.Range(1, numBootOptions + 1);
        if (bootsSelection > 1)
        {
            transform.Find("Boots01").gameObject.SetActive(false);
            transform.Find("Boots0" + bootsSelection).gameObject.SetActive(true);
        }

        hairSelection = UnityEngine.Random.Range(1, numHairOptions + 1);
        if (hairSelection > 1)
        {
            transform.Find("Hair01").gameObject.SetActive(false);
            transform.Find("Hair0" + hairSelection).gameObject.SetActive(true);
        }

        skinSelection = UnityEngine.Random.Range(1, numSkinOptions + 1);
        if (skinSelection > 1)
        {
            transform.Find("Skin01").gameObject.SetActive(false);
            transform.Find("Skin0" + skinSelection).gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
