/*
 * Plain data holder for a pen's color, color tag, size and alpha, plus an empty event-args type.
 */
using System;

using IrisClientMetro.Annotation;
using Windows.UI;

namespace IrisClientMetro.Annotation
{
	public class DrawInfomation
	{
		public Windows.UI.Color color;
		public int currentColorTag = 0;
		public float size;
		public float alpha;
	}

	public class DrawInfoEventArgs : EventArgs
	{
	}
}
