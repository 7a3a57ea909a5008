/*
 * On scene start, briefly activates then hides the listed objects, then reads one-time PlayerPrefs
 * flags: a shop flag switches which object sets are active, and a god and tier pair fires a
 * pantheon event. Each flag is deleted once used, so it acts only on one load.
 */
using UnityEngine;

public class AutoLoader : MonoBehaviour
{

    public GameObject[] objectsToDisable;
    public GameObject[] objectsToEnable;
    public GameObject[] objectsWhichMustBeActivated;

    // Use this for initialization
    void Start()
    {
        foreach (GameObject obj in objectsWhichMustBeActivated)
        {
            obj.SetActive(true);
            // Toggling on then off leaves the object inactive but lets Unity run its
            // first-activation callbacks such as Awake.
            obj.SetActive(false);
        }
        if (PlayerPrefs.HasKey("ShowShopOnSceneLoad"))
        {
            PlayerPrefs.DeleteKey("ShowShopOnSceneLoad");
            if (objectsToEnable != null)
            {
                foreach (GameObject g in objectsToEnable)
                {
                    g.SetActive(true);
                }
            }

            // Disabling runs after enabling, so an object in both lists ends inactive.
            if (objectsToDisable != null)
            {
                foreach (GameObject h in objectsToDisable)
                {
                    h.SetActive(false);
                }
            }

        }
        // If only one of the two keys exists, nothing fires and neither key is removed.
        if (PlayerPrefs.HasKey("PantheonHighlightGod") && PlayerPrefs.HasKey("PantheonHighlightGodTier"))
        {
            PantheonEvents.FireOnActivateLockedLevel((God)PlayerPrefs.GetInt("PantheonHighlightGod"), PlayerPrefs.GetInt("PantheonHighlightGodTier"), string.Empty);
            PlayerPrefs.DeleteKey("PantheonHighlightGod");
            PlayerPrefs.DeleteKey("PantheonHighlightGodTier");            
        }
    }
}
