/*
 * Names two kinds of shake: a one-shot shake and a sustained one.
 */
namespace MilkShake
{
    public enum ShakeType
    {
        OneShot,
        Sustained
    }

}
