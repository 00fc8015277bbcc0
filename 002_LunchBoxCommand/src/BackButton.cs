/*
 * Keeps one shared stack of back actions, each either a SendMessage call on a target object or a
 * delegate. Screens push entries with Add, and a back press pops the newest entry and runs it
 * through PopAndExecute. A stopper entry marks a boundary: adding a new stopper first pops
 * everything down to and including the previous stopper, or the whole stack when there is none, so
 * a new stopper layer replaces the old one. BackButton is the on-screen trigger and ignores clicks
 * while either input-blocking panel is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackButtonDispatcher
{
	[System.Serializable]
	public class MessageInfo
	{
		enum eMode
		{
			MESSAGE,
			DELEGATE,
		}
		eMode mode;
		public GameObject target;
		public string message;
		BackDelegate backDelegate;
		public bool stopperFlag = false;
		
		public MessageInfo(GameObject _target , string _message , bool _stopperFlag = false )
		{
			target = _target;
			message = _message;
			mode = eMode.MESSAGE;
			stopperFlag = _stopperFlag;
		}
		public MessageInfo(BackDelegate _backDelegate , bool _stopperFlag = false)
		{
			backDelegate = _backDelegate;
			mode = eMode.DELEGATE;
			stopperFlag = _stopperFlag;
		}
		
		public void Execute()
		{
			switch(mode)
			{
			case eMode.MESSAGE:
			target.SendMessage( message );
				break;
			case eMode.DELEGATE:
				backDelegate();
				break;
			}
		}
	}
	
	private static Stack<MessageInfo> mMessageStack;

	public static Stack<MessageInfo> MessageStack
	{
		get
		{
			// The stack is created on first access, so no setup call is needed. Clear empties it
			// but keeps the same instance.
			if(mMessageStack == null)
			{
				mMessageStack = new Stack<MessageInfo>();
			}
			return mMessageStack;
		}
	}
	
	public delegate void BackDelegate();
	
	public static void Add( GameObject target , string message , bool stopperFlag = false )
	{
		if(stopperFlag)
		{
			PopToStopper();
		}
		MessageStack.Push( new MessageInfo( target , message , stopperFlag ));
	}
	
	public static void Add( BackDelegate backDelegate , bool stopperFlag = false )
	{
		if(stopperFlag)
		{
			PopToStopper();
		}
		MessageStack.Push( new MessageInfo( backDelegate ,stopperFlag));
	}
	
	public static void PopToStopper()
	{
		MessageInfo info = null;
		// Pops until a stopper has been removed or the stack is empty, so the stopper is popped
		// too. Example: with A, S (stopper), B, C pushed in that order, it pops C, B and S and
		// leaves A.
		while( MessageStack.Count > 0 && (info = MessageStack.Pop()) != null)
		{
			if(info.stopperFlag)
			{
				break;
			}
		}
	}
	
	public static void PopAndExecute()
	{
		if(MessageStack.Count > 0)
		{
			MessageInfo info = MessageStack.Pop();
			info.Execute();
		}
		else
		{
			// An empty stack only logs, and nothing is executed.
			Debug.Log("QuitOrder");    
		}
	} 

	public static void Pop()
	{
		if(MessageStack.Count > 0)
		{
			MessageStack.Pop();
		}
	}

	public static void Clear()
	{
		// Clearing also resets the flag that lets the Escape key work while input is blocked.
		bTempoTemporarilyEffective = false;
		MessageStack.Clear();
	}
	
	public static int Count()
	{
		return MessageStack.Count;
	}
	public static bool bTempoTemporarilyEffective = false;
}

public class BackButton : GMonoBehaviour
{
	void OnClick()
	{
		if(globalObject.blinderPanel.inputStealer.activeSelf || globalObject.connectionPanel.inputStealer.activeSelf)
		{
			return;
		}
		// Clicks are ignored while the left mouse button is still reported as held.
		if(Input.GetMouseButton(0))
		{
			return;
		}
		BackButtonDispatcher.PopAndExecute();
	}
}
