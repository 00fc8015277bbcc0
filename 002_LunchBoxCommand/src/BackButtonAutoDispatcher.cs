/*
 * Pushes the inspector-configured autoOn entry onto the back stack at one chosen moment: Start,
 * each OnEnable, or each click. It always adds the entry in message mode, using its target,
 * message and stopper flag.
 */
using UnityEngine;

public class BackButtonAutoDispatcher : MonoBehaviour 
{
	public enum eTiming
	{
		OnStart,
		OnEnable,
		OnClick,
	}
	public eTiming			timing			= eTiming.OnStart;		
	public BackButtonDispatcher.MessageInfo autoOn;
	
	private void Start()
	{
		if(timing == eTiming.OnStart)
		{
			BackButtonDispatcher.Add(autoOn.target,autoOn.message,autoOn.stopperFlag);
		}
	}
	private void OnEnable()
	{
		if(timing == eTiming.OnEnable)
		{
			BackButtonDispatcher.Add(autoOn.target,autoOn.message,autoOn.stopperFlag);
		}
	}
	public void OnClick()
	{
		if(timing == eTiming.OnClick)
		{
			BackButtonDispatcher.Add(autoOn.target,autoOn.message,autoOn.stopperFlag);
		}
	}
}
