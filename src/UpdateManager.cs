/*
 * Runs three callback lists from one component: this object's Update, FixedUpdate and LateUpdate
 * each walk their own array and call Hook65, Hook83 or Hook101 on every registered
 * OverridableMonoBehaviour that is non-null and either enabled and active in the hierarchy or
 * flagged IsUpdateWhenDisabled. The static wrappers all go through the single Instance, which is
 * set when the component is constructed, so a manager must exist before any script registers.
 * AddToArrays uses reflection to put a script only into the arrays whose looked-up method the
 * script redeclares, and RemoveFromArrays takes it out of every array that holds it. Each change
 * rebuilds an array by copying, and a counter is kept equal to each array's length.
 */
using UnityEngine;

public class UpdateManager : MonoBehaviour {

	/// <summary>
	/// The last constructed manager; every static wrapper dereferences it, so a call made before
	/// any manager exists throws NullReferenceException.
	/// </summary>
	private static UpdateManager Instance;

	private OverridableMonoBehaviour[] updateableScripts = new OverridableMonoBehaviour[0];
	/// <summary>
	/// Grows and shrinks by one exactly when updateableScripts does, so it always matches that
	/// array's length and serves as the loop bound in Update.
	/// </summary>
	private int toUpdate;

	private OverridableMonoBehaviour[] fixedUpdateableScripts = new OverridableMonoBehaviour[0];
	private int toFixedUpdate;

	private OverridableMonoBehaviour[] lateUpdateableScripts = new OverridableMonoBehaviour[0];
	private int toLateUpdate;

	public UpdateManager() {
		Instance = this;
	}

	private void Update() {
		if (toUpdate == 0)
			return;

		for (int i = 0; i < toUpdate; i++) {
			// Unity's == also reports destroyed objects as null, so scripts destroyed without
			// being removed are skipped here.
			if (updateableScripts [i] == null)
				continue;

			// A script is skipped when its component is disabled or any parent makes its
			// GameObject inactive, unless IsUpdateWhenDisabled is set; for example, enabled with
			// an inactive parent gives activeInHierarchy false and no call.
			if (!updateableScripts [i].IsUpdateWhenDisabled && (!updateableScripts [i].enabled || !updateableScripts [i].gameObject.activeInHierarchy))
				continue;

			updateableScripts [i].Hook65 ();
		}
	}

	private void FixedUpdate() {
		if (toFixedUpdate == 0)
			return;

		for (int i = 0; i < toFixedUpdate; i++) {
			if (fixedUpdateableScripts [i] == null)
				continue;

			if (!fixedUpdateableScripts [i].IsUpdateWhenDisabled && (!fixedUpdateableScripts [i].enabled || !fixedUpdateableScripts [i].gameObject.activeInHierarchy))
				continue;

			fixedUpdateableScripts [i].Hook83 ();
		}
	}

	private void LateUpdate() {
		if (toLateUpdate == 0)
			return;

		for (int i = 0; i < toLateUpdate; i++) {
			if (lateUpdateableScripts [i] == null)
				continue;

			if (!lateUpdateableScripts [i].IsUpdateWhenDisabled && (!lateUpdateableScripts [i].enabled || !lateUpdateableScripts [i].gameObject.activeInHierarchy))
				continue;

			lateUpdateableScripts [i].Hook101 ();
		}
	}

	#region STATIC
	/// <summary>
	/// Registers the script for every callback it overrides, the same as
	/// RegisterBehaviour.
	/// </summary>
	public static void AddBehaviour(OverridableMonoBehaviour behaviour) {
		Instance.AddToArrays (behaviour);
	}

	public static void RegisterBehaviour(OverridableMonoBehaviour behaviour) {
		Instance.AddToArrays (behaviour);
	}

	/// <summary>
	/// Unregisters the script from all three arrays.
	/// </summary>
	public static void RemoveBehaviour(OverridableMonoBehaviour behaviour) {
		Instance.RemoveFromArrays (behaviour);
	}

	/// <summary>
	/// Removal comes first so that no array keeps a reference to the object that Destroy will tear
	/// down.
	/// </summary>
	public static void RemoveAndDestroyObject(OverridableMonoBehaviour behaviour) {
		Instance.RemoveFromArrays (behaviour);
		Destroy (behaviour.gameObject);
	}
	#endregion

	private void AddToArrays(OverridableMonoBehaviour behaviour) {
		// GetMethod finds the public method on the script's runtime type; a DeclaringType other
		// than OverridableMonoBehaviour means a subclass redeclared it, so the script joins this
		// array.
		if (behaviour.GetType ().GetMethod (RsaTextCodec.Decode (new byte[] {93, 2, 154, 79, 246, 74, 109, 169, 178, 41, 181, 56, 24, 63, 50, 244, 172, 140, 154, 145, 84, 131, 238, 220, 213, 204, 183, 45, 134, 33, 25, 224, 125, 114, 218, 125, 246, 20, 28, 53, 157, 98, 146, 59, 150, 224, 203, 149, 246, 222, 97, 102, 22, 162, 241, 12, 195, 45, 118, 138, 238, 54, 29, 150, 91, 255, 156, 147, 11, 9, 99, 201, 252, 82, 190, 186, 77, 82, 254, 6, 118, 221, 210, 248, 94, 63, 248, 0, 244, 171, 154, 21, 124, 35, 189, 203, 215, 8, 202, 224, 95, 225, 192, 58, 246, 242, 60, 232, 234, 192, 179, 251, 184, 23, 27, 42, 118, 96, 9, 47, 183, 22, 129, 10, 152, 75, 220, 100}, false)).DeclaringType != typeof(OverridableMonoBehaviour)) {
			updateableScripts = IncludeBehaviour (updateableScripts, behaviour);
			toUpdate++;
		}

		if (behaviour.GetType ().GetMethod (RsaTextCodec.Decode (new byte[] {56, 200, 131, 231, 3, 166, 39, 107, 92, 202, 153, 35, 163, 11, 159, 93, 22, 157, 192, 70, 69, 32, 134, 8, 213, 203, 104, 104, 21, 214, 160, 69, 117, 128, 218, 115, 55, 107, 206, 116, 19, 148, 42, 65, 89, 20, 245, 162, 108, 236, 189, 208, 30, 150, 215, 218, 173, 61, 136, 93, 161, 9, 170, 94, 19, 93, 32, 137, 37, 236, 28, 188, 152, 9, 61, 101, 17, 154, 193, 42, 116, 135, 148, 77, 31, 190, 173, 49, 18, 0, 205, 79, 110, 170, 111, 225, 236, 23, 110, 8, 160, 108, 129, 1, 48, 139, 101, 202, 231, 31, 15, 77, 254, 123, 41, 192, 242, 105, 39, 163, 230, 113, 154, 112, 124, 165, 140, 22}, false)).DeclaringType != typeof(OverridableMonoBehaviour)) {
			fixedUpdateableScripts = IncludeBehaviour (fixedUpdateableScripts, behaviour);
			toFixedUpdate++;
		}

		// The same test, inverted: a script that leaves this method to the base class returns
		// early and never enters lateUpdateableScripts.
		if (behaviour.GetType ().GetMethod (RsaTextCodec.Decode (new byte[] {99, 225, 26, 147, 65, 3, 171, 95, 210, 116, 153, 34, 68, 155, 50, 41, 58, 3, 97, 23, 30, 135, 100, 143, 87, 102, 237, 101, 103, 199, 105, 224, 62, 219, 142, 28, 133, 169, 235, 96, 36, 152, 181, 255, 200, 221, 139, 0, 65, 225, 65, 87, 216, 33, 102, 97, 245, 110, 57, 227, 189, 111, 182, 108, 108, 9, 204, 103, 154, 187, 133, 195, 106, 157, 56, 125, 41, 104, 135, 158, 23, 244, 77, 11, 97, 173, 19, 25, 136, 55, 171, 173, 253, 28, 102, 54, 128, 71, 93, 166, 217, 212, 109, 247, 111, 184, 55, 109, 32, 253, 9, 143, 30, 241, 182, 113, 236, 55, 104, 79, 210, 132, 5, 146, 218, 72, 142, 219}, false)).DeclaringType == typeof(OverridableMonoBehaviour))
			return;

		lateUpdateableScripts = IncludeBehaviour (lateUpdateableScripts, behaviour);
		toLateUpdate++;
	}

	private void RemoveFromArrays(OverridableMonoBehaviour behaviour) {
		// Each array is checked first because ExcludeBehaviour always allocates one
		// slot fewer and would throw if the item were absent.
		if (ContainsBehaviour (updateableScripts, behaviour)) {
			updateableScripts = ExcludeBehaviour (updateableScripts, behaviour);
			toUpdate--;
		}

		if (ContainsBehaviour (fixedUpdateableScripts, behaviour)) {
			fixedUpdateableScripts = ExcludeBehaviour (fixedUpdateableScripts, behaviour);
			toFixedUpdate--;
		}

		if (!ContainsBehaviour (lateUpdateableScripts, behaviour))
			return;

		lateUpdateableScripts = ExcludeBehaviour (lateUpdateableScripts, behaviour);
		toLateUpdate--;
	}

	/// <summary>
	/// Builds a new array one longer and puts the item last, leaving the original untouched, so
	/// callers must store the result; for example, length 2 becomes 3 with the item at index 2.
	/// </summary>
	public OverridableMonoBehaviour[] IncludeBehaviour(OverridableMonoBehaviour[] original, OverridableMonoBehaviour itemToAdd) {
		int num = original.Length;
		OverridableMonoBehaviour[] overridableMonoBehaviour = new OverridableMonoBehaviour[num + 1];
		for (int i = 0; i < num; i++) {
			overridableMonoBehaviour [i] = original [i];
		}

		overridableMonoBehaviour [overridableMonoBehaviour.Length - 1] = itemToAdd;
		return overridableMonoBehaviour;
	}

	/// <summary>
	/// Copies every element other than the item into an array one shorter, keeping their order; for
	/// example, removing B from [A,B,C] gives [A,C] with j ending at 2.
	/// </summary>
	public OverridableMonoBehaviour[] ExcludeBehaviour(OverridableMonoBehaviour[] original, OverridableMonoBehaviour itemToRemove) {
		int num = original.Length;
		OverridableMonoBehaviour[] overridableMonoBehaviour = new OverridableMonoBehaviour[num - 1];
		int j = 0;
		for (int i = 0; i < num; i++) {
			if (original [i] == itemToRemove)
				continue;

			overridableMonoBehaviour [j] = original [i];
			j++;
		}

		return overridableMonoBehaviour;
	}

	/// <summary>
	/// Scans linearly and returns true at the first match; an empty array returns false.
	/// </summary>
	public bool ContainsBehaviour(OverridableMonoBehaviour[] array, OverridableMonoBehaviour item) {
		int num = array.Length;
		for (int i = 0; i < num; i++) {
			if (item == array [i])
				return true;
		}

		return false;
	}
}
