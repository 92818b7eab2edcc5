/*
 * Three outcomes a login can report: Ok, Fail or Expired.
 */
namespace SmartBuddy
{
    public enum LoginResult
    {
        Ok,
        Fail,
        Expired
    }
}
