/*
 * Declares three message box kinds; info is first, so a default is info.
 */
using UnityEngine;

public enum MsgBoxType
    {
        info, warning, question
    };
