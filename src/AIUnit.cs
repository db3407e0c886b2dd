/// <summary>
/// Holds a unit's movement state and stop flag, set through DestroyableUnit's overridable SetIdle,
/// SetStopOn and SetStopOff.
/// </summary>
public enum AIUnitState
{
    Move,
    Idle
}

public class AIUnit : DestroyableUnit
{
    public AIUnitState unitState;
    public bool isStop;

    public void SetUnitStateMove() { unitState = AIUnitState.Move; }
    public override void SetIdle() { unitState = AIUnitState.Idle; }
    public override void SetStopOn() { isStop = true; }
    public override void SetStopOff() { isStop = false; }
}
