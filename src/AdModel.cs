/*
 * Persisted ad-rotation state: the current priority slot, per-platform reward counts and recent
 * reward timestamps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class AdModel
{
    public int currPriority;
    public int csjNum;
    public int ylbNum;
    public int ylhNum;
    public int ksNum;
    public int sigmobNum;
    public List<string> adTime = new List<string>();
}
