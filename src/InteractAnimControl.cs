/*
 * Animates a hover target through a small state machine keyed by StateID. Pointer events switch
 * between an enter state and an exit state, and Update runs the current state's Act each frame.
 * ChangeState calls Exit on the old state before Enter on the new one, so each state only undoes
 * its own changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
public class InteractAnimControl : MonoBehaviour ,IPointerEnterHandler,IPointerExitHandler
{
     /// <summary>
     /// ChangeState and ExecuteState both use CurrentState, which stays null until InitState runs
     /// in Start.
     /// </summary>
     StateMachineControl stateMachine = new StateMachineControl();

         /// <summary>
         /// Both states share the sibling named bg: hovering enlarges bg and this object, and
         /// leaving lets bg spin.
         /// </summary>
         void Start ()
        {
         List<Transform> temp = new List<Transform>();
            temp.Add(transform.parent.FindChild("bg"));
            temp.Add(transform);
            stateMachine.AddState(new MouseEnterState(temp));
            stateMachine.AddState(new MouseExitState(transform.parent.FindChild("bg")));
            stateMachine.InitState(StateID.MouseExit);


	    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        stateMachine.ChangeState(StateID.MouseEnter);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        stateMachine.ChangeState(StateID.MouseExit);
    }

    // Update is called once per frame
    void Update()
    {

        stateMachine.ExecuteState();
    }
}

/// <summary>
/// Enter and Exit run on transitions; Act runs once per frame while the state is current.
/// </summary>
public abstract class State
{
    public StateID ID;
    public abstract void Enter();
    public abstract void Act();
    public abstract void Exit();
}

public class MouseEnterState : State
{
    List<Transform> mtf;
    public MouseEnterState(List<Transform> tf)
    {
        mtf = tf;
        ID = StateID.MouseEnter;
    }
    public override void Enter()
    {
        for (int i = 0; i < mtf.Count; i++)
        {
            // Scaling to 1.1 enlarges each transform by ten percent; Exit restores unit scale on
            // all of them.
            mtf[i].localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
    }
    public override void Act()
    {

    }
    public override void Exit()
    {
        for (int i = 0; i < mtf.Count; i++)
        {
            mtf[i].localScale = Vector3.one;
        }
    }

}

public class MouseExitState : State
{
    Transform mtf;
    public MouseExitState(Transform tf)
    {
        ID = StateID.MouseExit;
        mtf = tf;
    }
    public override void Enter()
    {
        mtf.localScale = Vector3.one;
    }
    public override void Act()
    {
        // Spins around z at 200 degrees per second, about 3.3 degrees per frame at 60 fps, and
        // resets the x and y angles to zero each frame. Hovering freezes the last angle, since
        // Exit here does nothing and the enter state never touches rotation.
        mtf.eulerAngles = new Vector3(0, 0, mtf.eulerAngles.z + Time.deltaTime * 200f);
    }
    public override void Exit()
    {

    }
}

public class StateMachineControl
{
    public State CurrentState;
    public Dictionary<StateID, State> dictionary = new Dictionary<StateID, State>();
    public void AddState(State state)
    {
        // A second state with the same ID is ignored, and the first one stays.
        if (!dictionary.ContainsKey(state.ID))
        {
            dictionary.Add(state.ID, state);
        }
    }

    public void RemoveState(State state)
    {
        if (dictionary.ContainsKey(state.ID))
        {
            dictionary.Remove(state.ID);
        }
    }

    public void InitState(StateID id)
    {
        // Acts only once: after a state is current, later calls do nothing. An ID that was never
        // added throws KeyNotFoundException.
        if (CurrentState == null)
        {
            CurrentState = dictionary[id];
            CurrentState.Enter();
        }
    }

    public void ChangeState(StateID id)
    {
        // A request for the state already current is ignored, so repeated enter events do not
        // re-run Enter.
        if (CurrentState.ID != id)
        {
            CurrentState.Exit();
            CurrentState = dictionary[id];
            CurrentState.Enter();
        }
    }

    public void ExecuteState()
    {

        CurrentState.Act();

    }

}
