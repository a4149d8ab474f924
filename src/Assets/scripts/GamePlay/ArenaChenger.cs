using UnityEngine;

public class ArenaChenger : MonoBehaviour
{
    public Collider TorColid;
    public GameObject[] Arenas;

    public void ChengAreanID(int ID)
    {
        for (int i = 0; i < Arenas.Length; i++)
            Arenas[i].SetActive(Arenas[i].name == ID.ToString());
    }
    void Update()                       //تور تا وقتی این کنترل فعال است برخورد دارد
    {
        TorColid.enabled = true;
    }
    void OnDisable()
    {
        TorColid.enabled = false;
    }
}
