namespace CodeStage.AntiCheat.Detectors
{
	using System.Collections;
	using UnityEngine;

	public partial class WallHackDetector : ActDetectorBase
	{
		/// <summary>
		/// Launch velocity of the rigidbody probe, toward the guard wall (+z).
		/// </summary>
		private readonly Vector3 rigidbodyVelocity = new Vector3(0f, 0f, 1000f);

		private IEnumerator RunProbeLoop()
		{
			return new DetectionIterator { Owner = this };
		}

		/// <summary>
		/// Called after a sample was counted: when any count is over DetectionLevel, reports the detection
		/// and returns true so the check is not scheduled again.
		/// </summary>
		private bool DetectionLevelExceeded()
		{
			if (RigidbodySample > DetectionLevel || ControllerSample > DetectionLevel ||
			    WireframeSample > DetectionLevel || RaycastSample > DetectionLevel)
			{
				OnCheatingDetected();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds or removes the detector's objects to match the check flags: the player root at
		/// DetectionPosition, the guard wall between the probes' start (local z = -1) and z = 1, and the
		/// wireframe test scene (camera, wall and wireframe renderers, render target and textures).
		/// </summary>
		private void UpdateDetectorObjects()
		{
			if (!checkRigidbody && !checkController && !checkRaycast && !checkWireframe)
			{
				if (playerRoot)
					Destroy(playerRoot);
				return;
			}

			if (!playerRoot)
			{
				playerRoot = new GameObject(ServiceLabel);
				playerRoot.transform.position = DetectionPosition;
				DontDestroyOnLoad(playerRoot);
			}

			if (checkRigidbody || checkController || checkRaycast)
			{
				if (!shieldRoot)
				{
					shieldRoot = new GameObject("Shield");
					shieldRoot.layer = detectorLayer;
					shieldRoot.transform.parent = playerRoot.transform;
					shieldRoot.transform.localPosition = Vector3.zero;
					shieldRoot.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.5f);
				}
			}
			else if (shieldRoot)
			{
				Destroy(shieldRoot);
			}

			if (checkWireframe)
			{
				if (!wireframeRoot)
				{
					wireframeRoot = new GameObject("Wireframe");
					wireframeRoot.layer = detectorLayer;
					wireframeRoot.transform.parent = playerRoot.transform;
					wireframeRoot.transform.localPosition = new Vector3(0f, 0f, 10f);

					wallHackShader = Shader.Find(WallHackShaderPath);
					wallHackMaterial = new Material(wallHackShader);
					wireframeTexture = new Texture2D(4, 4);
					colorTexture = new Texture2D(4, 4);
					wallHackMaterial.mainTexture = wireframeTexture;
					renderTarget = new RenderTexture(4, 4, 24);

					var cameraObject = new GameObject("Camera");
					cameraObject.transform.parent = wireframeRoot.transform;
					cameraObject.transform.localPosition = new Vector3(0f, 0f, -1f);
					detectionCamera = cameraObject.AddComponent<Camera>();
					detectionCamera.targetTexture = renderTarget;
					detectionCamera.enabled = false;

					var wall = new GameObject("Wall");
					wall.transform.parent = wireframeRoot.transform;
					wall.transform.localPosition = Vector3.zero;
					wallRenderer = wall.AddComponent<MeshRenderer>();
					wallRenderer.sharedMaterial = wallHackMaterial;
					wallRenderer.enabled = false;

					var wireframe = new GameObject("Lines");
					wireframe.transform.parent = wireframeRoot.transform;
					wireframe.transform.localPosition = new Vector3(0f, 0f, 1f);
					wireframeRenderer = wireframe.AddComponent<MeshRenderer>();
					wireframeRenderer.sharedMaterial = wallHackMaterial;
					wireframeRenderer.enabled = false;

					firstColor = wallHackMaterial.color;
					secondColor = wallHackMaterial.color;
				}
			}
			else if (wireframeRoot)
			{
				Destroy(wireframeRoot);
			}
		}
	}
}
