// Stand-in for the Eco.Handles assembly, which can't be had here: only what Page1 and the other
// stand-ins use of its EcoSpace.
namespace Eco.Handles
{
    public class EcoSpace
    {
        public bool Active { get; set; }
    }
}
