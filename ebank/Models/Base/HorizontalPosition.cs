/*
 * Left, center or right alignment; Left is the default, 0.
 */
namespace ebank.Models.Base
{
    public enum HorizontalPosition
    {
        Left,
        Center,
        Right
    }
}
