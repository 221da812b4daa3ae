/// <summary>
/// A name and whether it is active.
/// </summary>
public class Account
{
    public string Name { get; set; }

    public bool IsActive { get; set; }
}
