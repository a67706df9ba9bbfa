/*
 * One entry in a music box list: its play and pause buttons record the play state, show whichever
 * button is not current, and pass the entry's id to the shared manager.
 */
using TimeManagerEngine;
using UnityEngine;

public class MusicBoxItemScript : MonoBehaviour
{
    public MusicBoxManager box;
    public int id;

    public tk2dSpriteButton Play;
    public tk2dSpriteButton Pause;

    public bool isPlay;

    public void OnPlayButton_Clicked()
    {
        isPlay = true;
        SwitchState();
        // box.Play runs Stop first, which resets every entry including this one, and then marks
        // this entry as playing again.
        box.Play(id);

    }

    public void OnPauseButton_Clicked()
    {
        isPlay = false;
        SwitchState();
        box.Stop();
    }

    public void SwitchState()
    {
        Play.gameObject.SetActive(!isPlay);
        Pause.gameObject.SetActive(isPlay);
    }
}
