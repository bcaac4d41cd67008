/*
 * Holds an inclusive float interval for membership tests and random whole-number draws.
 */
using UnityEngine;

/// <summary>
/// 数值范围 [startScope, endScope]
/// </summary>
[System.Serializable]
public struct ArticleScope
{
    public float startScope;
    public float endScope;

    public ArticleScope(float start, float end)
    {
        startScope = start;
        endScope = end;
    }

    /// <summary>
    /// 范围内的随机整数（含两端）
    /// </summary>
    public int Range()
    {
        // Ceil and floor keep fractional ends inside, and +1 offsets the exclusive int upper
        // bound: [1.5, 4.2] draws 2, 3 or 4.
        return Random.Range(Mathf.CeilToInt(startScope), Mathf.FloorToInt(endScope) + 1);
    }

    /// <summary>
    /// 是否在范围内（含两端）
    /// </summary>
    public bool Contain(float value)
    {
        return value >= startScope && value <= endScope;
    }
}
