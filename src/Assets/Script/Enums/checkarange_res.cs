using UnityEngine;

public enum checkarange_res
{
    none,
    libropos,
    stamina,
    retiredplayer
}
