/// <summary>
/// Holds one coupon's data: the key, reward item index, reward message and consumed flag are set
/// once by the constructor and only read afterwards through getters.
/// </summary>
public class SolriTroCouponInfo
{
    private long mCouponKey;
    private int mRewardItemIndex;
    private string mRewardItemMessage;
    private bool mIsConsumed;

    /// <summary>
    /// The consumed flag comes before the message here, unlike the field order, so callers must
    /// pass arguments in this order.
    /// </summary>
    public SolriTroCouponInfo(long nKey, int nItemIndex, bool bIsConsumed, string szItemMessage)
    {
        mCouponKey = nKey;
        mRewardItemIndex = nItemIndex;
        mIsConsumed = bIsConsumed;
        mRewardItemMessage = szItemMessage;
    }

    public long GetKey()
    {
        return mCouponKey;
    }

    public int GetRewardItemIndex()
    {
        return mRewardItemIndex;
    }

    public bool IsConsumed()
    {
        return mIsConsumed;
    }

    public string GetRewardItemMsg()
    {
        return mRewardItemMessage;
    }

    override
    public string ToString()
    {
        return "[SolriTroCouponInfo]" + 
            " Key(" + mCouponKey + ")" + 
            ", Item(" + mRewardItemIndex + ")" + 
            ", IsConsumed(" + mIsConsumed + ")" + 
            ", Msg(" + mRewardItemMessage + ")";
    }
}
