/*
 * Keeps the music box entries in step with the audio. Play resets all entries through Stop, then
 * marks the chosen entry as playing and asks the audio manager for that id's track.
 */
using UnityEngine;
using TimeManagerEngine;
public class MusicBoxManager : MonoBehaviour
{
    [SerializeField]
    Transform[] playList;
    [SerializeField]
    AudioClip[] audioSources;

    [SerializeField]
    AudioManager manager;

    void Awake()
    {

        // Replaces any serialized reference with the AudioManager instance.
        manager = AudioManager.Instance;
    }


    public void Play(int id)
    {
        Stop();
        // The id both indexes playList and selects the track, so the playList order must match the
        // track ids. An out-of-range id throws here, after Stop has already run.
        playList[id].GetComponent<MusicBoxItemScript>().isPlay = true;
        playList[id].GetComponent<MusicBoxItemScript>().SwitchState();
        manager.PlayExtrasMusicByID(id);
    }

    public void Stop()
    {
        foreach (Transform t in playList)
        {
            t.GetComponent<MusicBoxItemScript>().isPlay = false;
            t.GetComponent<MusicBoxItemScript>().SwitchState();
        }
        manager.SetCurAudioExtras(2);
        AudioManager.Instance.GetComponent<AudioSource>().Stop();
    }
}
