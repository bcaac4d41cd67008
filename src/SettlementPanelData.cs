/*
 * Carries the reward count, red-envelope money and win flag for a settlement screen.
 */
using UnityEngine;

public class SettlementPanelData : BaseUIData
{
    public int rewarnum;
    public int hbMoney;
   public  bool Iswin;
}
