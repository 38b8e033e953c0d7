/*
 * Signatures for behavior tree callbacks: actions return a BtState, and precondition checks return
 * a bool.
 */
namespace Syrivel.BeTree{
    public delegate BtState ActionFun(BehaviorTree bt, params object[] args);
    public delegate bool PreConditionCheckFunc(BehaviorTree bt, params object[] args);

    public enum BtState
    {
        Running,
        Suceess,
        Failure,
    }

}
