/*
 * Serializable record of an adultId, an eatCount and a list of int ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class DictionaryData
{
	public int adultId;
	public int eatCount;
	public List<int> SayIdentitySerif;
}
