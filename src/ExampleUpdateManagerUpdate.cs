/// <summary>
/// Adds one to the same private counter in each of seven overridden base hooks. Any hook call
/// raises one shared count, and this class defines no Update of its own.
/// </summary>
public class ExampleUpdateManagerUpdate : OverridableMonoBehaviour {
  private int counter;

  public override void Hook65() {
    counter++;
  }

  public override void Hook49() {
    counter++;
  }

  public override void Hook2() {
    counter++;
  }

  public override void Hook80() {
    counter++;
  }

  public override void Hook29() {
    counter++;
  }

  public override void Hook60() {
    counter++;
  }

  public override void Hook45() {
    counter++;
  }
}
