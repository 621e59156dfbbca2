/*
 * Which way FadeInAnimation moves its target: Up starts below, Down above.
 */
namespace ebank.Animations
{
    public enum FadeDirection
    {
        Up,
        Down
    }
}
