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
        // "#,0" groups thousands and commas become spaces: 12345 shows "12 345 Souls", and 0 shows
        // "0 Souls".
        currency.text = PlayerPrefs.GetInt("soul").ToString("#,0").Replace(',', ' ') + " Souls";
    }
}
