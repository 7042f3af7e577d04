/*
 * Paying-user tiers, from non-paying through small, medium and large.
 */
namespace Together
{
    public enum TGPayingUser
    {
        TGNonPayingUser = 0,
        TGSmallPaymentUser = 1,
        TGMediumPaymentUser = 2,
        TGLargePaymentUser = 3,
    }
}
