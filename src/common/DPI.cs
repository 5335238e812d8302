/*
 * Scales pixel sizes and positions laid out for 96 DPI to the screen's real DPI. The first call
 * reads the resolution from a control's Graphics and caches both factors in static fields, which
 * all later calls share.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace common
{
    public class DPI
    {
		private static float xResolution = 0;
		private static float yResolution = 0;
		private static double xFactor = 1;
		private static double yFactor = 1;


		public static double  GetDPIFactor(Control ctrl, bool DPIHeight)
		{
			double retFactor = 1;

			// Once both resolutions are non-zero, controls passed in later are not queried again.
			if (0 == xResolution || 0 == yResolution)
			{
				//resolution not yet known, read it from the control
				Graphics graphics = ctrl.CreateGraphics();
				xResolution = graphics.DpiX;
				yResolution = graphics.DpiY;
				xFactor = xResolution / 96d;
				yFactor = yResolution / 96d;
				graphics.Dispose();
			}

			if (true == DPIHeight)
				retFactor = yFactor;
			else
				retFactor = xFactor;

			return retFactor;
		}

		public static int DPISize(Control ctrl, int Size96dpi, bool DPIHeight)
		{
			int retVal = Size96dpi;
			double dpiFactor = GetDPIFactor(ctrl, DPIHeight);
			// At 120 DPI the factor is 1.25, so 13 becomes 16.25 and the cast truncates it to 16.
			retVal = (int)(Size96dpi  *  dpiFactor);
			
			return retVal;
		}



		/// <summary>
		/// The current location is scaled each time, so a second call scales it again.
		/// </summary>
		public static void RelocateDPI(Control ctrl)
		{
			int xCoor = DPISize(ctrl, ctrl.Location.X, false);
			int yCoor = DPISize(ctrl, ctrl.Location.Y, true);

			ctrl.Location = new Point(xCoor,yCoor);
		}

		public static void ResizeDPI(Control ctrl)
		{
			ctrl.Width = DPISize(ctrl, ctrl.Width, false);
			ctrl.Height = DPISize(ctrl, ctrl.Height, true);
		}

    }
}
