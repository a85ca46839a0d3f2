/*
 * Reads the primary display's full pixel size into a two-element array, width first, then height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GalleNex
{
    public class Utils
    {
        //屏幕分辨率：[0] 宽，[1] 高
        public static int[] getScreenSize()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            return new int[] { bounds.Width, bounds.Height };
        }
    }
}
