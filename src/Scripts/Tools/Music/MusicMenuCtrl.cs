/*
 * Plays random clips from the sounds array forever, waiting for each clip's length plus one second
 * before it picks the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicMenuCtrl : MonoBehaviour {

	// Use this for initialization

    AudioSource AudioS;
    public AudioClip[] sounds;
    int LastPlay = 0;
	void Start () {
        PlayNow();
	}
    void PlayNow()
    {
        AudioS = GetComponent<AudioSource>();
        StartCoroutine(PlayRandom());
    }


    IEnumerator PlayRandom()
    {
        while(true)
        {
            // The integer Range excludes its upper bound, so the index stays inside the array; the
            // same clip may repeat twice in a row.
            LastPlay = Random.Range(0, sounds.Length);
            AudioS.clip = sounds[LastPlay];
            AudioS.Play();
            yield return new WaitForSeconds(sounds[LastPlay].length + 1);
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
