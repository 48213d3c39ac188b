/*
 * Shows or hides a next and a previous button as the carousel's index changes. It also runs
 * optional hooks when a move begins and after a slide ends. Button state is refreshed both when a
 * move is queued and after each move action runs.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class ChangeViewGridWithButtons : ChangeViewGrid {

	public GameObject NextButton;
	public GameObject PreviousButton;
	private System.Action<bool> m_beginMove;
	private System.Action m_endOfMove;

	public override void Initialize()
    {
		base.Initialize ();
		UpdateButtons ();
	}

    protected override void moveNextAction()
    {
        // True is passed here and false for the previous move. The hook fires before the base
        // method checks whether a move is possible, so it fires even at either end.
        if (m_beginMove != null)
        {
            m_beginMove(true);
        }
        base.moveNextAction();
        UpdateButtons();
    }

    protected override void movePreviousAction()
    {
        if (m_beginMove != null)
        {
            m_beginMove(false);
        }
        base.movePreviousAction();
        UpdateButtons();
    }
    
    public override void GoNextItem()
    {
		base.GoNextItem ();
		// Buttons are refreshed at once, although the move is only queued. They match the current
		// index until the queued move runs and refreshes them again.
		UpdateButtons ();
	}
	
    public override void GoPreviousItem()
    {
		base.GoPreviousItem ();
		UpdateButtons ();
	}

	public void UpdateButtons(){
		if (NextButton==null||PreviousButton==null) {
			return;
		}
		// Both buttons are shown first, then hidden at the head, tail or lock page. With either
		// button unassigned nothing changes.
		PreviousButton.SetActive(true);
		NextButton.SetActive(true);
		if (IsReachHead ()) {
			PreviousButton.SetActive(false);
		}
		if (IsReachTail ()) {
			NextButton.SetActive(false);
		}
		if (IsReachLockIndex ()) {
			NextButton.SetActive(false);
		}
	}

	public override void endOfMove(){
		base.endOfMove ();
		// Runs after the neighbouring pages have been hidden.
		if (m_endOfMove != null) {
			m_endOfMove ();
		}
	}
	public void setEndofMove(System.Action func){
		m_endOfMove = func;
	}
	public void beginMove(bool isForward){
		if (m_beginMove != null) {
			m_beginMove (isForward);
		}
	}
	public void setBebingMove(System.Action<bool> func){
		m_beginMove = func;
	}

    protected override void Awake(){
    }

    protected override void Start() {
    }

    protected override void Update() {
        base.Update();
    }
}
