using UnityEngine;

/// <summary>
/// UI sounds, played through NGUITools as SoundManager plays its UI effects, so the sound-effect
/// setting mutes them. panelButton is the clip of a panel button.
/// </summary>
public static class SoundPlayManager
{
    public static AudioClip panelButton;

    public static void PlayPanelButton()
    {
        NGUITools.PlaySound(panelButton);
    }
}
