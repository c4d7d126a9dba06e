/*
 * Numeric codes for answer feedback states and the client platform.
 */
namespace ZALDEFEN.Models
{
    public enum FeedBackType
    {
        Unknown = -1,
        correct = 1,
        wrong = 2,
        expired = 3,
        showCorrectAnswer = 4
    }

    public enum PlatformType
    {
        iOs = 1,
        Android = 2
    }
}
