/*
 * Volume slider for music or for overall volume, chosen by setMusic. A local x from -115 to 115
 * maps to a volume from 1 down to 0 and back. The saved value is kept in PlayerPrefs under
 * "musicVolume" or "overallVolume". Awake places the slider from the saved value, and LateUpdate
 * applies and saves a new volume whenever the slider moves. The Select methods snap the slider to
 * a button, and jumps of more than 10 units play a click at most once per 0.125 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetVolumeScript : MonoBehaviour {
    public Collider[] buttons;
    public GameObject slider;
    public AudioClip toplay;
    public bool setMusic = false;
    public List<AudioSource> music;
    /// <summary>
    /// Runs parallel to music: entry i is the volume music[i] had at Awake, which is the base the
    /// slider scales.
    /// </summary>
    public List<float> initialMusic;
    public Vector3 lastPos;
    private bool playSound = false;
    public float lastPlaySound = Mathf.NegativeInfinity;
	void Awake () {
        // The position is recorded before the slider moves, so when the saved value places it
        // elsewhere, the first LateUpdate sees a change and applies the saved volume.
        lastPos = slider.transform.localPosition;
        if (setMusic) {
            music = new List<AudioSource>();
            initialMusic = new List<float>();
            foreach (MusicTaggedItem m in FindObjectsOfType(typeof(MusicTaggedItem))) {
                music.Add(m.audio);
                initialMusic.Add(m.audio.volume);
            }
        }

        if (setMusic) {
            // A saved volume of 0.25 gives 0.75 * 230 - 115 = 57.5; a missing key defaults to 1,
            // which gives -115.
            slider.transform.localPosition = Vector3.right * ((1 - PlayerPrefs.GetFloat("musicVolume", 1)) * 230 - 115);
        } else {
            slider.transform.localPosition = Vector3.right * ((1 - PlayerPrefs.GetFloat("overallVolume", 1)) * 230 - 115);
        }
	}

    void LateUpdate () {

        // The click is deferred to here so jumps made within 0.125 seconds of the last click merge
        // into one later click.
        if(playSound && Time.time > lastPlaySound + 0.125f){
            playSound = false;
            lastPlaySound = Time.time;
            audio.PlayOneShot(toplay);
        }

        bool changed = false;
        if (slider.transform.localPosition != lastPos) {
            changed = true;
            if (audio) {
                // A squared distance over 100 means a jump of more than 10 units; smaller moves
                // make no sound, and nothing plays without an AudioSource.
                if ((slider.transform.localPosition - lastPos).sqrMagnitude > 100) {
                    playSound = true;
                }
            }
            lastPos = slider.transform.localPosition;
        }
		
        if (changed) {
            changed = false;
            // Inverse of the mapping in Awake: x = 57.5 gives 1 - 172.5 / 230 = 0.25.
            float volume = 1 - (slider.transform.localPosition.x + 115) / 230;
            if (setMusic) {
                PlayerPrefs.SetFloat("musicVolume", volume);
                for (int i = 0; i < music.Count; ++i) {
                    // Sources destroyed since Awake are skipped.
                    if (music[i]) {
                        music[i].volume = initialMusic[i] * volume;
                    }
                }
            } else {
                PlayerPrefs.SetFloat("overallVolume", volume);
                AudioListener.volume = volume;
            }
        }

	}

    /// <summary>
    /// Each SelectN copies the full local position of buttons[N], so buttons needs more than N
    /// entries.
    /// </summary>
    public void Select0 () {
        slider.transform.localPosition = buttons[0].transform.localPosition;
    }

    public void Select1 () {
        slider.transform.localPosition = buttons[1].transform.localPosition;
    }

    public void Select2 () {
        slider.transform.localPosition = buttons[2].transform.localPosition;
    }

    public void Select3 () {
        slider.transform.localPosition = buttons[3].transform.localPosition;
    }

    public void Select4 () {
        slider.transform.localPosition = buttons[4].transform.localPosition;
    }

    public void Select5 () {
        slider.transform.localPosition = buttons[5].transform.localPosition;
    }

    public void Select6 () {
        slider.transform.localPosition = buttons[6].transform.localPosition;
    }

    public void Select7 () {
        slider.transform.localPosition = buttons[7].transform.localPosition;
    }

    public void Select8 () {
        slider.transform.localPosition = buttons[8].transform.localPosition;
    }
}
