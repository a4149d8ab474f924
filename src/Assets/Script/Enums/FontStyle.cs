/*
 * Declares font style names; none comes first, so a default value is none.
 */
using UnityEngine;

public enum FontStyleName
{
    none,
    small,
    big,
    title
}
