/*
 * Open data for a panel, carrying a single gold amount.
 */
using UnityEngine;

public class OffLineEarningsData : BaseUIData
{
    public int gold;
}
