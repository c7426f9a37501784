using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;

public class RandomName : MonoBehaviour
{
    public Text name;
    public string[] names;
    private string randomName;
    private PhotonView view;

    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
        // Integer Random.Range excludes its upper bound, so every entry can be picked; names must
        // not be empty.
        randomName = names[Random.Range(0, names.Length)];
        name.text = randomName;

    }
}
