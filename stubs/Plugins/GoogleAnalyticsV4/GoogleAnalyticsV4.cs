// Stands in for the Google Analytics v4 component: the game only holds a reference to it.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
}
