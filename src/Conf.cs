/*
 * On Awake, records neverask4rate for OBRETIX builds, reads isAmazon from the Android plugin, and
 * destroys its own GameObject when any of the four flags rules it out for this platform.
 */
using UnityEngine;

public class Conf : MonoBehaviour {
    public static bool isOBRETIX = false;
    public static bool isAmazon = true;
    public bool disableOnOBRETIX;
    public bool enableOnlyOnOBRETIX;
    public bool disableOnAmazon;
    public bool enableOnlyOnAmazon;

    void Awake() {
        if (isOBRETIX) {
            PlayerPrefs.SetInt("neverask4rate", 1);
            PlayerPrefs.Save();
        }
        isAmazon = AndroidPlugin.Core.IsAmazon();

        if (disableOnOBRETIX && isOBRETIX) {
            Destroy(gameObject);
        }

        if (enableOnlyOnOBRETIX && !isOBRETIX) {
            Destroy(gameObject);
        }

        if (disableOnAmazon && isAmazon) {
            Destroy(gameObject);
        }

        if (enableOnlyOnAmazon && !isAmazon) {
            Destroy(gameObject);
        }
    }
}
