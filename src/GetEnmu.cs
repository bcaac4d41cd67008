/// <summary>
/// 奖励领取方式：Direct 直接领取，Common 看激励视频后领取
/// </summary>
public enum GetEnmu
{
    Direct,
    Common
}
