/*
 * Shows a level-up reward window with two amounts and plays its sound. Coin particles start only
 * for a positive first amount, and gem particles only for a positive second amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class Win_LevelUp : MonoBehaviour {

   
    public Text Unit1;
    public Text Unit2;
    public SoundCtrl MySound;
    public ParticleSystem Coin_Partical;
    public ParticleSystem Gem_Partical;

    public void show(int un1, int un2) 
    {
        Unit1.text = un1.ToString();
        Unit2.text = un2.ToString();
       
        gameObject.SetActive(true);
        MySound.Start();
        MySound.PlaySound1();
        if (un1 > 0)
        {
            Coin_Partical.Play();
        }
        if (un2 > 0)
        {
            Gem_Partical.Play();
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
