/*
 * Keeps only the first StartMenuController alive across scene loads; any later copy deactivates
 * and destroys itself.
 */
using UnityEngine;

public class StartMenuController : MonoBehaviour
{
    private static StartMenuController instance;

    public static StartMenuController Instance { get { return instance; } }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
