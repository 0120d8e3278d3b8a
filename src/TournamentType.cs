/*
 * Five tournament kinds, numbered in declaration order from Open as 0 to Youth_Series as 4.
 */
using UnityEngine;

public enum TournamentType
{
	Open,
	Grand_Prix,
	Master_Series,
	World_Cup,
	Youth_Series
}
