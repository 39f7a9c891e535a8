/*
 * Shared enums; in DropTypes, Count counts only the three entries above it.
 */
using UnityEngine;

public enum SoundInstance
{
	EnemyAttack,
	EnemyMove,
	EnemyDeath,
	EnemyHit,
	
	Count,
};

public enum EnemyMovementDirection
{
	Forward,
	Backward,
	
	Count,
};

public enum DropTypes
{
	AmmoGlock,
	AmmoRifle,
	Health,
	
	Count,
	
	LargeHealth,
	
	DropGlockSpecial,
	DropRifleSpecial,
	DropKey,
	
	None,
};
