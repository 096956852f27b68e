/*
 * Declares two enums with explicitly set integer values: ConfigType from 0 to 12, and CustomLayer.
 */
using UnityEngine;
public enum ConfigType
{
	ArmyUnit = 0,
	Item = 1,
	Level = 2,
	EnvUnit = 3,
	SpecialAttack = 4,
	Game = 5,
	Dungeon = 6,
	Package = 7,
	Tutorial = 8,
	Gift = 9,
	Achievement= 10,
	Dialog = 11,
	StoryBoard = 12
}
public enum CustomLayer{
	AllyBody = 8,
	AllySight = 9,
	EnemyBody = 10,
	EnemySight = 11,
	AllyPortal = 12,
	AllyPortalSight = 13,
	EnemyPortal = 14,
	EnemyPortalSight = 15,
	/// <summary>
	/// Values jump from 15 to 20 here, so numbers don't follow member order.
	/// </summary>
	AllyAirBody = 20,
	AllyAirSight = 21,
	EnemyAirBody = 22,
	EnemyAirSight = 23,
	AllyWildSight = 24,
	EnemyWildSight = 25
}
