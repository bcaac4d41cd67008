/*
 * A static list shared by all code holds six tiers, ids 1 to 6, with amounts of 30, 50, 100, 200,
 * 500 and 1000 cents; each tier starts with withdrawNum 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 提现档位：与提现页面的固定档位相同（金额单位为分，30 即 0.3 元）
/// </summary>
[Serializable]
public class WithdrawWay
{
    public static List<WithdrawWayConfig> NewWithdrawWayConfigs = new List<WithdrawWayConfig>
    {
        new WithdrawWayConfig { id = 1, canWithdrawWayMoney = 30 },
        new WithdrawWayConfig { id = 2, canWithdrawWayMoney = 50 },
        new WithdrawWayConfig { id = 3, canWithdrawWayMoney = 100 },
        new WithdrawWayConfig { id = 4, canWithdrawWayMoney = 200 },
        new WithdrawWayConfig { id = 5, canWithdrawWayMoney = 500 },
        new WithdrawWayConfig { id = 6, canWithdrawWayMoney = 1000 }
    };
}
