/*
 * Result codes for a check: success, failure, web error, other error, or Defualt.
 */
namespace AppCheck
{
    public enum Status
    {
        Success = 0,
        Failed = 1,
        WebError = 2,
        OtherError = 3,
        Defualt = 4,
    }
}
