using System;

/// <summary>
/// 一个提现档位：每档可提现一次，提现一次后解锁下一档
/// </summary>
[Serializable]
public class WithdrawWayConfig
{
    public int id;
    public int canWithdrawWayMoney;//金额（分）
    public int withdrawNum;//已提现次数

    /// <summary>
    /// 提现所需提现券数，即 GameManager.WithdrawAdNeedNum 中该金额的观看视频次数
    /// </summary>
    public int GetTargetNeedTicket()
    {
        return GameManager.WithdrawAdNeedNum[canWithdrawWayMoney];
    }

    /// <summary>
    /// 是否还能提现
    /// </summary>
    public bool IsCanWithdraw()
    {
        return withdrawNum < 1;
    }

    /// <summary>
    /// 是否已解锁下一档；canTWay 为解锁所需的本档提现次数
    /// </summary>
    public bool IsUnlockNext(out int canTWay)
    {
        canTWay = 1;
        return withdrawNum >= canTWay;
    }
}
