using System;

/// <summary>
/// 在线奖励数据，每天重置为新对象
/// </summary>
[Serializable]
public class OnLineNumModel
{
}
