// Stand-in for the TGSDK ad SDK, written for this project: the paying-user tag that AdsManager sets.
namespace Together
{
    public enum TGPayingUser
    {
        TGMediumPaymentUser
    }
}
