/*
 * Pairs a string key and boolean result with a SimpleJSON node; a default instance has null Key
 * and Metadata.
 */
using UnityEngine;
using SimpleJSON;

    public struct MsgResult
    {
        public string Key;
        public bool Result;
        public JSONNode Metadata;
    }
