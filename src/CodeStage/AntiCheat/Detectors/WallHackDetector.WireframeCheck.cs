namespace CodeStage.AntiCheat.Detectors
{
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// Detects most basic wallhacks, which change textures/materials to semi-transparent or wireframe, by rendering a test scene to a texture and comparing its pixels for changes.
	/// </summary>
	public partial class WallHackDetector : ActDetectorBase
	{
		private IEnumerator Check()
		{
			detectionCamera.enabled = false;

			// Waiting for end of frame lets the test render run after the frame's normal rendering
			// has finished.
			yield return waitFrame;

			wireframeRenderer.enabled = true;
			wallRenderer.enabled = true;

			// The active render texture is saved here and restored after the readback, so later
			// rendering keeps its original target.
			var previousActive = RenderTexture.active;
			RenderTexture.active = renderTarget;

			detectionCamera.Render();

			wireframeRenderer.enabled = false;
			wallRenderer.enabled = false;

			// Reading pixels needs the render target to exist, so this waits one frame at a time
			// until it is created.
			while (!renderTarget.IsCreated())
			{
				yield return waitFrame;
			}

			colorTexture.ReadPixels(new Rect(0f, 0f, 4f, 4f), 0, 0, false);
			colorTexture.Apply();

			RenderTexture.active = previousActive;

			// The camera may have been destroyed while the coroutine was yielding.
			if (detectionCamera == null)
			{
				yield break;
			}

			detectionCamera.enabled = true;

			// comparing selected pixels with reference colors
			var pixelsChanged = colorTexture.GetPixel(0, 3) != firstColor ||
			             colorTexture.GetPixel(1, 1) != secondColor ||
			             colorTexture.GetPixel(0, 1) != firstColor ||
			             colorTexture.GetPixel(3, 1) != secondColor ||
			             colorTexture.GetPixel(1, 3) != firstColor ||
			             colorTexture.GetPixel(2, 3) != firstColor ||
			             colorTexture.GetPixel(1, 1) != secondColor ||
			             colorTexture.GetPixel(2, 1) != secondColor;

			if (!pixelsChanged)
			{
				if (WireframeSample > 1)
					WireframeSample = 0;
			}
			else
			{
				WireframeSample++;
				WireframeDetected = DetectionLevelExceeded();
			}

			yield return null;
		}
	}
}
