using System.Collections.Generic;

namespace BRAROTIA.BraveNor
{
    public class ScreenInvalidatedAreaCollection : List<ScreenInvalidatedArea>
    {
        /// <summary>
        /// Appends a new empty area and returns it for the caller to fill in.
        /// </summary>
        public ScreenInvalidatedArea Add()
        {
            var area = new ScreenInvalidatedArea();
            Add(area);
            return area;
        }

        /// <summary>
        /// This hides List.Clear and disposes every area's bitmap before removing them. A call
        /// through a List&lt;ScreenInvalidatedArea&gt; reference runs the base Clear without
        /// disposing.
        /// </summary>
        new public void Clear()
        {
            foreach (var area in this)
                area.Dispose();

            base.Clear();
        }
    }
}
