/*
 * Runs one wall-hack probe as a hand-written coroutine. It enables the detection camera and waits
 * a frame, then renders the wireframe and wall objects into a render target. It keeps waiting a
 * frame while that target is not created, then reads back a 4x4 block and compares eight pixels
 * with two expected colours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public partial class WallHackDetector : ActDetectorBase
	{
		private sealed partial class ProbeRoutineState : IEnumerator<object>, IDisposable
		{
			object IEnumerator<object>.Current
			{
				get { return currentValue; }
			}

			object IEnumerator.Current
			{
				get { return currentValue; }
			}

			public bool MoveNext()
			{
				// State is cleared to -1 first, so the iterator ends on the next call unless the
				// chosen case sets a new state.
				int current = state;
				state = -1;

				switch (current)
				{
					case 0:
						detector.detectionCamera.enabled = true;
						currentValue = detector.waitFrame;
						if (!disposed)
						{
							state = 1;
						}
						return true;
					case 1:
						detector.wireframeRenderer.enabled = true;
						detector.wallRenderer.enabled = true;
						// The current active texture is saved so it can be restored after the
						// readback.
						previousActive = RenderTexture.active;
						RenderTexture.active = detector.renderTarget;
						detector.detectionCamera.Render();
						detector.wireframeRenderer.enabled = false;
						detector.wallRenderer.enabled = false;
						break;
					// Resumes here after waiting on the render target, then re-checks IsCreated.
					case 2:
						break;
					default:
						return false;
				}

				if (!detector.renderTarget.IsCreated())
				{
					currentValue = detector.waitFrame;
					if (!disposed)
					{
						state = 2;
					}
					return true;
				}

				// ReadPixels copies from RenderTexture.active, so the render target must still be
				// active at this point.
				detector.colorTexture.ReadPixels(new Rect(0f, 0f, 4f, 4f), 0, 0, false);
				detector.colorTexture.Apply();
				RenderTexture.active = previousActive;

				if (detector.detectionCamera == null)
				{
					return false;
				}

				detector.detectionCamera.enabled = false;

				// Any pixel differing from the expected colour sets pixelsChanged, and that counts as a
				// suspicious sample.
				pixelsChanged = detector.colorTexture.GetPixel(0, 3) != detector.firstColor ||
						 detector.colorTexture.GetPixel(0, 1) != detector.secondColor ||
						 detector.colorTexture.GetPixel(3, 3) != detector.firstColor ||
						 detector.colorTexture.GetPixel(3, 1) != detector.secondColor ||
						 detector.colorTexture.GetPixel(1, 3) != detector.firstColor ||
						 detector.colorTexture.GetPixel(2, 3) != detector.firstColor ||
						 detector.colorTexture.GetPixel(1, 1) != detector.secondColor ||
						 detector.colorTexture.GetPixel(2, 1) != detector.secondColor;

				if (!pixelsChanged)
				{
					// A clean sample resets the counter, so only consecutive mismatches
					// accumulate.
					if (detector.WireframeSample > 0)
					{
						detector.WireframeSample = 0;
					}
				}
				else
				{
					detector.WireframeSample++;
					detector.WireframeDetected = detector.DetectionLevelExceeded();
				}

				currentValue = null;
				if (!disposed)
				{
					// State 3 falls to the default case, so the following MoveNext returns false.
					state = 3;
				}
				return true;
			}

			public void Dispose()
			{
				disposed = true;
				state = -1;
			}
		}
	}
}
