/// <summary>
/// 角色升级结果：未升级、升级、进阶、已满级
/// </summary>
public enum RoleUpgradeType
{
    Not,
    Upgrade,
    Advance,
    Max
}
