/// <summary>
/// The role of the signed-in user.
/// </summary>
public enum CustomerIdentity
{
    None,
    Designer,
    Customer
}
