/*
 * Declares four block types numbered zero to three; OutBlock, declared last, holds three.
 */
using UnityEngine;

public enum BlockType
{ OneMode ,
	TowMode ,
    ThereMode,
	OutBlock
	
}
