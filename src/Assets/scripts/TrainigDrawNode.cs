/*
 * A progress node button that asks the scene's Trainctrl to start its Key step.
 */
using UnityEngine;

public class TrainigDrawNode : MonoBehaviour
{
    public TrainLevelKey Key;

    public void StartTrain()
    {
        FindObjectOfType<Trainctrl>().StartTraining(Key);
    }
    void Start()
    {

    }
    void Update()
    {

    }
}
