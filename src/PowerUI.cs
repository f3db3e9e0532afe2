/*
 * Shows one power in a draggable slot. Every override calls the same refresh, which casts the held
 * object to Power and copies its icon, tint and name into whichever UI parts are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUI : DragAndDrop.Draggable
{
	public Image IconImage;
	public Text NameLabel;

	void ShowPower()
	{
		Power power = obj as Power;
		if (power != null)
		{
			if (IconImage)
			{
				IconImage.sprite = power.icon;
				IconImage.color = power.color;
			}
			if (NameLabel)
			{
				NameLabel.text = power.name;
			}
		}
		// A null or non-Power object deactivates the whole GameObject, so an empty slot disappears
		// instead of keeping the old icon and name.
		gameObject.SetActive(power != null);
	}

	public override void ShowPowerDetails() { ShowPower(); }
	public override void ApplyPowerData() { ShowPower(); }
	public override void BindPowerIcon() { ShowPower(); }
	public override void BindPowerName() { ShowPower(); }
	public override void SyncPowerView() { ShowPower(); }
	public override void DisplayPower() { ShowPower(); }
	public override void ReadPowerState() { ShowPower(); }
	public override void PaintPower() { ShowPower(); }
	public override void FillPowerSlot() { ShowPower(); }
	public PowerUI() {}
	public override void ShowPowerSlot() { ShowPower(); }
	public override void ApplyPowerSlot() { ShowPower(); }
	public override void RenderPowerSlot() { ShowPower(); }
}
