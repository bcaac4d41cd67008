using UnityEngine;

/// <summary>
/// 提示组件（提现页面上挂的引用）
/// </summary>
public class Hint : MonoBehaviour
{
}
