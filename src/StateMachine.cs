/// <summary>
/// Runs one I_State at a time; BaseChar makes one per character and calls Update every physics step.
/// </summary>
public class StateMachine {
	private I_State currentState;
	private I_State previousState;

	public void changeState(I_State newState)
	{
		if (currentState != null) {
			currentState.exit();
		}
		previousState = currentState;
		currentState = newState;
		// Set before enter, so a state that changes again from its enter leaves the machine in the later one.
		if (currentState != null) {
			currentState.enter();
		}
	}

	public void Update()
	{
		if (currentState != null) {
			currentState.execute();
		}
	}

	// Class names, e.g. "S_BB_Idle"; "" when there is no such state yet.
	public string currStateStr()
	{
		return currentState == null ? "" : currentState.GetType().Name;
	}

	public string prevStateStr()
	{
		return previousState == null ? "" : previousState.GetType().Name;
	}
}
