/*
 * Billing method codes start at 2200, so a zero default matches no member.
 */
namespace IXVEVO.Mobile
{
    public enum enMBBBillingMethod
    {
        MBBBillingNA = 2200,
        MBBBillingPrepaid = 2201,
        MBBBillingPostpaid = 2202,
    }
}
