/*
 * On-screen keyboard that forwards characters, backspace and done to every GobKeyboardInput
 * registered through Show. Input comes both from on-screen keys and from the physical keyboard
 * read in Update. Done notifies the receivers, clears the list and dismisses the panel, so a
 * receiver stays registered until the next Done. GetGoBKeyboard returns the last instance to run
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoBKeyboard : MonoBehaviour
{
	public GoBKeyboardKey[] keys;
	public UIInteractivePanel panel;
	
	List<GobKeyboardInput> inputs;
	public AudioClip keyClick;
	public AudioClip backspace;
	public AudioClip doneSound; 
	static GoBKeyboard gobKeyboard;
	
	void Awake()
	{
		gobKeyboard = this;
		inputs = new List<GobKeyboardInput>();
	}
	
	public void Show(GobKeyboardInput receiver)
	{
		inputs.Add(receiver);
		audio.Play();
		panel.BringIn();
	}
	
	public void PressKey(char c)
	{
		audio.PlayOneShot(keyClick);
		foreach(GobKeyboardInput receiver in inputs)
			receiver.RecieveInput(c);
	}
	
	public void Backspace()
	{
		audio.PlayOneShot(backspace);
		foreach(GobKeyboardInput receiver in inputs)
			receiver.Backspace();
	}
	
	public void Done()
	{
		audio.PlayOneShot(doneSound);
		foreach(GobKeyboardInput receiver in inputs)
			receiver.Done();
		inputs.Clear();
		panel.Dismiss();
	}
	
	public static GoBKeyboard GetGoBKeyboard()
	{
		return gobKeyboard;
	}

	void Update()
	{		
		string typed = Input.inputString;		
		// inputString may hold several characters in one frame; each is handled in order.
		for(int i=0;i < typed.Length; i++)
		{
			char c = typed[i];
			if(c == "\b"[0])
				Backspace();
			else if(c == "\n"[0] || c == "\r"[0])
				Done();
			else
				PressKey(c);
		}
	}

}
