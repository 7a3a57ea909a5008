/*
 * Shared wool bonus and penalty amounts, held as mutable static fields.
 */
using UnityEngine;
public static class ScoreModifiers {
	public static int perfectLevelBonusWool = 125;
	public static int sheepBonusWool = 15;
	public static int scorchedSheepPenalty = 15;
}
