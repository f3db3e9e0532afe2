/*
 * Two drag-and-drop container panels fill themselves once, in Unity's Start: one from a power
 * set's items and one from the active player's powers. The set panel gives its base container
 * fixed yes/no answers to behaviour queries.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerSetUI : DragAndDrop.ObjectContainerArray
{
	public PowerSet SourceSet;
	/// <summary>
	/// Always false, so powers can be dragged out of the set panel but never dropped into it.
	/// </summary>
	public override bool AllowsDrop() { return false; }
	/// <summary>
	/// Runs once when Unity starts the component, so SourceSet must be assigned before then or
	/// reading PowerItems throws.
	/// </summary>
	void Start() { _Load(SourceSet.PowerItems); }
	public override bool AllowsDrag() { return true; }
	public override bool CanReorder() { return true; }
	public override bool IsMultiSelect() { return false; }
	public override bool ShowsHeader() { return false; }
	public override bool ShowsFooter() { return true; }
	public override bool IsEditable() { return true; }
	public override bool IsCollapsible() { return true; }
	public override bool AutoScrolls() { return true; }
	public override bool KeepsSelection() { return false; }
	public override bool WrapsItems() { return false; }
	public override bool SnapsToGrid() { return true; }
	public override bool HidesEmpty() { return true; }
	public override bool LoopsItems() { return true; }
	public PowerSetUI() {}
	public override bool PinsFirst() { return false; }
	public override bool ResizesItems() { return true; }
	public override bool ClipsContent() { return true; }
	public override bool StacksItems() { return true; }
	public override bool FadesEdges() { return true; }
	public override bool IsScrollable() { return true; }
	public override bool TracksOrder() { return true; }
	public override bool ConfirmsRemove() { return true; }
	public override bool MirrorsLayout() { return false; }
}



public class PowersUI : DragAndDrop.ObjectContainerList<Power>
{
	public Player ActivePlayer;
	public PowersUI() {}
	/// <summary>
	/// ActivePlayer must be assigned before Start for the same reason.
	/// </summary>
	void Start() { this._Load(ActivePlayer.Powers); }
}
