using System.Reflection;
using System.Windows.Forms;

namespace BRAROTIA.Winforms
{
    public static class ListViewHelper
    {
        /// <summary>
        /// Turns on the protected DoubleBuffered property of any ListView.
        /// </summary>
        public static void EnableDoubleBuffer(ListView listView)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(listView, true, null);
        }
    }
}
