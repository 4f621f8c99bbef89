/*
 * Declares a class with no members beyond a parameterless constructor that does nothing.
 */
namespace IXVEVO.Mobile.Messaging
{
    public class PhoneNumberCheck
    {
        public PhoneNumberCheck()
        {
        }
    }
}
