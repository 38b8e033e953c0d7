/*
 * Holds payment settings edited on a prefab: per-carrier billing id arrays, item prices and
 * titles, the IAP server address and payment account keys.
 */
using UnityEngine;

public class PayConfig : MonoBehaviour
{
    [Header("是否启用支付，如果为false，则直接支付")]
    public bool enablePay = false;

    /// <summary>
    /// SWUtil.Buy uses one item index for moneys and for the carrier arrays, so entries at the same
    /// index describe the same item.
    /// </summary>
    public string[] ydBItems;
    public string[] dxBItems;
    public string[] ltBItems;

    public float[] moneys;
    public string[] titles;

    public string iapServerUrl = "http://203.0.113.10:6688/iapServer/";

    [Header("支付宝商户pid")]
    public string zfb_pid = "YOUR_ALIPAY_PARTNER_ID";
    [Header("支付宝商户账户")]
    public string zfb_seller = "seller@shop.example";
    [Header("支付宝商户私钥")]
    [Multiline]
    public string zfb_rsa_private = "YOUR_RSA_PRIVATE_KEY";
    [Header("支付宝公钥")]
    [Multiline]
    public string zfb_rsa_public = "YOUR_ALIPAY_RSA_PUBLIC_KEY";

    /// <summary>
    /// Picks the billing id at index from the array for payType. Any other payType yields an empty
    /// string, and an index outside the chosen array throws.
    /// </summary>
    public string GetBillingId(int index, AndroidPayType payType)
    {
        string billingId = string.Empty;
        switch (payType)
        {
            case AndroidPayType.移动:
                billingId = ydBItems[index];
                break;
            case AndroidPayType.电信:
                billingId = dxBItems[index];
                break;
            case AndroidPayType.联通:
                billingId = ltBItems[index];
                break;
        }
        return billingId;
    }
}
