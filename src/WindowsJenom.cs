using UnityEngine;

public class WindowsJenom : MonoBehaviour
{

    public GameObject gameobject;
    
    // Start is called before the first frame update

    void Start()
    {
        // Only ever activates; on other platforms the object keeps its scene state.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            gameobject.SetActive(true);

        }
    }
}
