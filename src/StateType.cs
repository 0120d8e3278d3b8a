/// <summary>
/// Four phases: Idle at zero, then Action, Serve and End.
/// </summary>
public enum StateType 
{ 
    Idle, 
    Action,
    Serve,
    End
}
