using UnityEngine;

/// <summary>
/// Marks the object whose AudioSource plays the menu music.
/// </summary>
public class MenuMusicSingleton : MonoBehaviour
{
}
