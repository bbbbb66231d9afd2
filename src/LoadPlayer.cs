/*
 * On Awake, keeps one of two player objects and destroys the other. whisperingLady is kept, with
 * its UIManager enabled, when the bWhisperingLady PlayerPrefs key exists; otherwise namelessKing
 * is kept.
 */
using UnityEngine;

public class LoadPlayer : MonoBehaviour
{

    public GameObject namelessKing;
    public GameObject whisperingLady;
    void Awake()
    {
        if (PlayerPrefs.HasKey("bWhisperingLady"))
        {
            namelessKing.SetActiveRecursively(false);
            Destroy(namelessKing);
            whisperingLady.SetActiveRecursively(true);
            whisperingLady.GetComponentInChildren<UIManager>().enabled = true;
        }
        else
        {
            whisperingLady.SetActiveRecursively(false);
            Destroy(whisperingLady);
            namelessKing.SetActiveRecursively(true);
        }
    }
}
