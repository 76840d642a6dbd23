/*
 * Each flag is a distinct single bit, so bitwise-OR combinations stay distinguishable.
 */
using UnityEngine;

public enum ResourceLoadFlag
{
	RLF_UNITY   = 0x02,
	RLF_MEMORY  = 0x04,
	RLF_THREAD 	= 0x08
}
