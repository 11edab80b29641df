/*
 * Wraps four native coupon calls so that each can report back through a callback. When a callback
 * is given, a fresh number from SolriTroUnityController.IncrementHandler becomes its key in the
 * shared HANDLER_DIC, and the same number goes to the native call; with no callback the number
 * stays 0. The view and remain-transaction calls take a list-of-coupons callback, while verify and
 * consume take a single-coupon one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolriTroCoupon
{
    /// <summary>
    /// Both delegate types land in the same HANDLER_DIC, told apart only by their number.
    /// </summary>
    public delegate void DelegateCouponList(SolriTroResult result, List<SolriTroCouponInfo> CouponList);
    public delegate void DelegateCoupon(SolriTroResult result, SolriTroCouponInfo kCoupon);

    public static void ShowCouponView(string szTitle, bool bWithConsume, DelegateCouponList callback)
    {
        // 0 is passed on when no callback is registered.
        int nHandler = 0;
        if (callback != null)
        {
            nHandler = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
        }
        SolriTroLog.Log("[SolriTroSession] ShowCouponView : " + nHandler);
        // The number is logged before the native call, so a log line can be matched to its
        // registered callback.
        SolriTroUnityController.solritro_show_coupon(nHandler, szTitle, bWithConsume);
    }

    public static void GetRemainTransaction(bool bWithConsume, DelegateCouponList callback)
    {
        int nHandler = 0;
        if (callback != null)
        {
            nHandler = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
        }
        SolriTroLog.Log("[SolriTroSession] GetRemainTransaction : " + nHandler);
        SolriTroUnityController.solritro_get_coupon_remain_transaction(nHandler, bWithConsume);
    }

    public static void VerifyCoupon(long nCouponKey, DelegateCoupon callback)
    {
        int nHandler = 0;
        if (callback != null)
        {
            nHandler = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
        }
        SolriTroLog.Log("[SolriTroSession] VerifyCoupon : " + nHandler);
        SolriTroUnityController.solritro_verify_coupon(nHandler, nCouponKey);
    }

    public static void ConsumeCoupon(long nCouponKey, DelegateCoupon callback)
    {
        int nHandler = 0;
        if (callback != null)
        {
            nHandler = SolriTroUnityController.IncrementHandler();
            SolriTroUnityController.HANDLER_DIC.Add(nHandler, callback);
        }
        SolriTroLog.Log("[SolriTroSession] ConsumeCoupon : " + nHandler);
        SolriTroUnityController.solritro_consume_coupon(nHandler, nCouponKey);
    }
}
