/*
 * Context that holds a mouse position as X and Y plus a MouseButton.
 */
namespace BRAROTIA.BraveNor
{
    public sealed class MouseContext : MWMContextBase
    {
        public int X { get; set; }

        public int Y { get; set; }

        public MouseButton Button { get; set; }
    }
}
