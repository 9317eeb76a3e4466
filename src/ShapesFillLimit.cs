/*
 * Maps a shape ID string to a maximum fill between 0.46 and 1. IDs not listed, as well as "0018",
 * give 1, and getMinFill returns 0 whatever ID it is given.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ShapesFillLimit {
	private static Dictionary <string, int> _shapesMaximumFill;

	public static float getMaxFill(string shapeID) {
		switch(shapeID) {
			case "0000":
				return 0.91f;
			case "0001":
				return 0.55f;
			case "0002":
				return 0.95f;
			case "0003":
				return 0.63f;
			case "0004":
				return 0.93f;
			case "0005":
				return 0.8f;
			case "0006":
				return 0.96f;
			case "0007":
				return 0.63f;
			case "0008":
				return 0.6f;
			case "0009":
				return 0.46f;
			case "0011":
				return 0.96f;
			case "0013":
				return 0.51f;
			case "0014":
				return 0.96f;
			case "0018":
				return 1f;
			default:
				return 1f;
		}
	}

	public static float getMinFill(string shapeID) {
		return 0f;
	}
}
