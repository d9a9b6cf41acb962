/*
 * Serializable save state for one card: grid slot, motion, matched and face-down flags.
 */
using UnityEngine;

[System.Serializable]
public class CardData {
	public int pos;
	public bool isMoving;
	public bool isOk;
	public bool isBg = true;
}
