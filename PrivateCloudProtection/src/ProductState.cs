namespace Private.Cloud.Protection
{
    /// <summary>Stored in the licence file as its number: keep the order.</summary>
    public enum ProductState
    {
        Activated,
        TrialVersion,
        Deactivated,
        Expired,
        UnauthorizeAccess
    }
}
