/*
 * Declares five result codes; none is the zero default, distinct from ok at one.
 */
using UnityEngine;

public enum checkarange_res
{
    none,
    ok,
    libropos,
    stamina,
    retiredplayer
}
