/*
 * Opens a Discord invite link through the platform's URL handler.
 */
using UnityEngine;

public class SocialLinks : MonoBehaviour
{
    public void OpenDiscord()
    {
        Application.OpenURL("https://discord.gg/exampleinvite");
    }
}
