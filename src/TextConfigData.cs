/*
 * Asset data: integer fields EN through IT default to 0–5, alongside jagged string arrays for
 * missions and texts.
 */
using System;
using UnityEngine;
[Serializable]
public class TextConfigData : ScriptableObject
{
	public int EN;

	public int DE = 1;

	public int FR = 2;

	public int PT = 3;

	public int ES = 4;

	public int IT = 5;

	public ListWrapper[] missions;

	public ListWrapper[] texts;
}

[Serializable]
public class ListWrapper
{
	public string[] texts;
}
