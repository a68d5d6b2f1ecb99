/*
 * Delegate returning a fish Transform for a type and sign, outputting its id, with an optional
 * removal callback.
 */
using System;
using UnityEngine;

public delegate Transform FormationControlGetFish(string fishType, int itemSign, out string fishId, Action<string> onRemove = null);
