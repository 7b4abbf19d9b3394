// Stand-in for the Eco.WPF assembly, which can't be had here: only the switch that Page1 sets.
namespace Eco.WPF
{
    public static class WPFDequeuer
    {
        public static bool Active { get; set; }
    }
}
