/*
 * Six block kinds: Block, Clone, Double, Multi and two multiplier variants.
 */
using UnityEngine;

public enum BlockType
{
	Block,
	Clone,
	Double,
	Multi,
	MultiplierX2,
	MultiplierX4
}
