/*
 * Holds window references and a flag. Its per-frame Update is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoinTheDiscord : MonoBehaviour
{
    public WindowManagerNew windodowmanager;
    public GameObject joinTheDiscordWindow;
    bool opened = false;

    void Update()
    {

    }
}
