/*
 * Serializable pair of an item id and its count.
 */
using UnityEngine;
using System;

[Serializable]
public class UsefulItemData
{
	public int id;
	public int count;
}
