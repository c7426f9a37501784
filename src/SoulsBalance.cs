using UnityEngine;
using UnityEngine.UI;

public class SoulsBalance : MonoBehaviour
{
    public Text currency;

    // Start is called before the first frame update
    void Start()
    {
        currency = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // "#,#" groups thousands and commas become spaces: 12345 shows "12 345 Souls", but 0 shows
        // " Souls".
        currency.text = PlayerPrefs.GetInt("soul").ToString("#,#").Replace(',', ' ') + " Souls";
    }
}
