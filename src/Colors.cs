/*
 * Static colour palette in which each property builds a fresh Color from 0-255 RGB values through
 * Util.GetColorByRGBColor on every read.
 */
using UnityEngine;

public class Colors {

	public static Color RED {
		get{
			return Util.GetColorByRGBColor (255, 115, 114);
		}
	}

	public static Color LIGHT_RED {
		get{
			return Util.GetColorByRGBColor (255, 76, 75);
		}
	}
	
	public static Color GREEN {
		get{
			return Util.GetColorByRGBColor (14, 180, 119);
		}
	}
	
	public static Color YELLOW {
		get{
			return Util.GetColorByRGBColor (255, 180, 39);
		}
	}
	
	public static Color WHITE {
		get{
			return Util.GetColorByRGBColor (242, 242, 242);
		}
	}
}
