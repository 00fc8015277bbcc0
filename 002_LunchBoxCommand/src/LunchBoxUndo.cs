/*
 * Holds an undo stack as a list whose newest command is last: PushCommand appends, and Undo runs
 * that last command and removes it. Init, called from Start, sets the static instance and a fresh
 * list, so GetInstance returns null before then.
 */
using System.Collections.Generic;
using UnityEngine;
using LunchBoxCommand;

public class LunchBoxUndo : MonoBehaviour
{
    [SerializeField]
    private List<ICommand>  mUndoCommandList;

    private static LunchBoxUndo s_lunchBoxUndo = null;

    public static LunchBoxUndo GetInstance()
    {
        return s_lunchBoxUndo;
    }

    public LunchBoxUndo() { }

	void Start () 
	{
        Init();
	}

    public void Init()
    {
        s_lunchBoxUndo = this;
        mUndoCommandList = new List<ICommand>();
    }

    public void Undo()
    {
        LunchBoxManager.GetInstance().SetActiveSelectPanelAll(false);
        LunchBoxManager.GetInstance().SetSelectingFood(null);

        // Panels and selection are cleared even when this returns early because the left button is
        // held or nothing remains to undo.
        if (Input.GetMouseButton(0))
            return;

        if (mUndoCommandList.Count <= 0)
        {
            return;
        }
        mUndoCommandList[mUndoCommandList.Count - 1].Undo();
        mUndoCommandList.RemoveAt(mUndoCommandList.Count - 1);


        LunchBoxManager.GetInstance().SetSelectingFood(null);
    }

    public void PushCommand(ICommand command)
    {
        mUndoCommandList.Add(command);
    }

    public void AllCommandClear()
    {
        mUndoCommandList.Clear();
    }

    public void Pop()
    {
        // Drops the newest command without running its Undo.
        mUndoCommandList.RemoveAt(mUndoCommandList.Count - 1);
    }
}
