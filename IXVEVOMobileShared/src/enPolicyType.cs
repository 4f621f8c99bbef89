namespace IXVEVO.Mobile.Shared
{
    /// <summary>
    /// Where a policy value is kept: machine scope (enforced by the administrator) or the current
    /// user's scope. A read reports the scope the value actually came from.
    /// </summary>
    public enum enPolicyType
    {
        e_PT_Machine = 0,
        e_PT_User = 1
    }
}
