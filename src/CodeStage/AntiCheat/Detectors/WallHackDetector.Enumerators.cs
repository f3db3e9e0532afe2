namespace CodeStage.AntiCheat.Detectors
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
#pragma warning disable 0649
#if UNITY_5_4_OR_NEWER
	using UnityEngine.SceneManagement;
#endif

	public partial class WallHackDetector : ActDetectorBase
	{
		#region classes and structs
		private sealed partial class DetectionIterator : IEnumerator, System.IDisposable, IEnumerator<object>
		{
			object IEnumerator.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return Current;
				}
			}

			object IEnumerator<object>.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return Current;
				}
			}

			[System.Diagnostics.DebuggerHidden]
			public DetectionIterator()
			{
			}

			[System.Diagnostics.DebuggerHidden]
			public void Dispose()
			{
				Disposed = true;
				State = -1;
			}

			public bool MoveNext()
			{
				int currentState = State;
				State = -1;
				switch (currentState)
				{
					case 0:
						Current = Owner.waitFrame;
						if (!Disposed)
						{
							State = 1;
						}
						return true;
					case 1:
						Owner.UpdateDetectorObjects();
						if (Owner.checkRigidbody)
						{
							Owner.RunRigidbodyCheck();
						}
						if (Owner.checkController)
						{
							Owner.RunControllerCheck();
						}
						if (Owner.checkWireframe)
						{
							Owner.ScheduleWireframeCheck2();
						}
						if (Owner.checkRaycast)
						{
							Owner.ScheduleRaycastCheck();
						}
						State = -1;
						return false;
				}
				return false;
			}

			[System.Diagnostics.DebuggerHidden]
			public void Reset()
			{
				throw new System.NotSupportedException();
			}
		}

		private sealed partial class ProbeRoutineState : IEnumerator, System.IDisposable, IEnumerator<object>
		{
			internal RenderTexture previousActive;
			internal bool pixelsChanged;
			internal WallHackDetector detector;
			internal object currentValue;
			internal bool disposed;
			internal int state;

			[System.Diagnostics.DebuggerHidden]
			public void Reset()
			{
				throw new System.NotSupportedException();
			}
		}
		#endregion
		#region delegates and events
		#endregion
		#region fields, properties
		#endregion
		#region methods
		#endregion
	}
}
