/*
 * Lists four button states: pressed, down, released and up.
 */
using SylaLio;

namespace SylaLio
{
    public enum ButtonState
    {
        pressed,
        down,
        released,
        up
    }
}
