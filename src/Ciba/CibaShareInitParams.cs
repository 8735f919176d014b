/// <summary>
/// Where a share action reports its result.
/// </summary>
public class CibaShareInitParams
{
    public ShareResultDelegate onResult;
}
