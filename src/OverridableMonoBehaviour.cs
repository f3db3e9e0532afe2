/*
 * Serves as a base class for scripts that get their per-frame calls from the update manager rather
 * than their own Update. Each instance passes itself to UpdateManager.AddBehaviour in
 * Awake, so it is registered once, before its Start runs. A serialized flag, read through
 * IsUpdateWhenDisabled, tells callers whether the instance should keep receiving calls while
 * disabled. A long set of empty virtual hooks lets subclasses override only the ones they need.
 */
using UnityEngine;

public class OverridableMonoBehaviour : MonoBehaviour {
  /// <summary>
  /// Defaults to true, so an instance whose field is left unedited reports that it updates while
  /// disabled. A value set in the Inspector is serialized and replaces this default.
  /// </summary>
  [SerializeField] protected bool updateWhenDisabled = true;

  /// <summary>
  /// Protected and virtual so subclasses can add their own Awake. An override must call
  /// base.Awake(), or the instance never reaches the manager.
  /// </summary>
  protected virtual void Awake () {
    UpdateManager.AddBehaviour (this);
  }

  /// <summary>
  /// Read-only view of the serialized flag, which changes only through the field itself.
  /// </summary>
  public bool IsUpdateWhenDisabled { get { return updateWhenDisabled; } }

  /// <summary>
  /// Every hook has an empty body, so calling one that a subclass did not override has no effect.
  /// </summary>
  public virtual void Hook2() { }
  public virtual void Hook3() { }
  public virtual void Hook9() { }
  public virtual void Hook12() { }
  public virtual void Hook13() { }
  public virtual void Hook15() { }
  public virtual void Hook16() { }
  public virtual void Hook21() { }
  public virtual void Hook22() { }
  public virtual void Hook23() { }
  public virtual void Hook24() { }
  public virtual void Hook25() { }
  public virtual void Hook26() { }
  public virtual void Hook27() { }
  public virtual void Hook28() { }
  public virtual void Hook29() { }
  public virtual void Hook33() { }
  public virtual void Hook35() { }
  public virtual void Hook37() { }
  public virtual void Hook38() { }
  public virtual void Hook40() { }
  public virtual void Hook41() { }
  public virtual void Hook45() { }
  public virtual void Hook46() { }
  public virtual void Hook47() { }
  public virtual void Hook48() { }
  public virtual void Hook49() { }
  public virtual void Hook50() { }
  public virtual void Hook52() { }
  public virtual void Hook53() { }
  public virtual void Hook54() { }
  public virtual void Hook57() { }
  public virtual void Hook59() { }
  public virtual void Hook60() { }
  public virtual void Hook61() { }
  public virtual void Hook64() { }
  public virtual void Hook65() { }
  public virtual void Hook66() { }
  public virtual void Hook69() { }
  public virtual void Hook70() { }
  public virtual void Hook71() { }
  public virtual void Hook76() { }
  public virtual void Hook78() { }
  public virtual void Hook79() { }
  public virtual void Hook80() { }
  public virtual void Hook81() { }
  public virtual void Hook83() { }
  public virtual void Hook84() { }
  public virtual void Hook85() { }
  public virtual void Hook87() { }
  public virtual void Hook88() { }
  public virtual void Hook91() { }
  public virtual void Hook93() { }
  public virtual void Hook95() { }
  public virtual void Hook96() { }
  public virtual void Hook99() { }
  public virtual void Hook100() { }
  public virtual void Hook101() { }
  public virtual void Hook102() { }
  public virtual void Hook103() { }
  public virtual void Hook104() { }
  public virtual void Hook106() { }
  public virtual void Hook108() { }
  public virtual void Hook109() { }
  public virtual void Hook110() { }
}
