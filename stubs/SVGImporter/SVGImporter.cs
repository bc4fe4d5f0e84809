// Stand-in for the SVG importer Unity plug-in, which no registry serves: its components hold the colour and
// frame that the scripts set, for the example's screen to show. No SVG is drawn.
using UnityEngine;

namespace SVGImporter
{
	public class SVGImage : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class SVGRenderer : MonoBehaviour
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class SVGFrameAnimator : MonoBehaviour
	{
		public int frameIndex;
	}
}
