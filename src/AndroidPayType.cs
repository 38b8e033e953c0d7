/// <summary>
/// 安卓支付方式
/// </summary>
public enum AndroidPayType
{
    /// <summary>
    /// Member order fixes the underlying int values; reordering changes them.
    /// </summary>
    移动, 电信, 联通, 三网融合, 百度, F4399, 小米, qh360, oppo, uc, 安智, 当乐, 华为, 联想, 金立
}
