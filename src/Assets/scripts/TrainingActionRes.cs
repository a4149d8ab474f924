/*
 * Shows training progress as now/max; for example, show(2, 3) gives 2/3.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingActionRes : MonoBehaviour
{
    public Text Txt;
    public void show(int now, int max)
    {
        Txt.text = now.ToString() + "/" + max.ToString();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

}
