/// <summary>
/// A state of a character's StateMachine.
/// </summary>
public interface I_State {
	void enter();
	void execute();
	void exit();
}
