/*
 * The two outcomes a registration attempt can report.
 */
namespace SmartBuddy
{
    public enum RegistrationResult
    {
        Succeeded,
        Failed
    }
}
