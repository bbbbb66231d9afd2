/*
 * Edits a three-letter challenger tag through the GoB keyboard. ShowKeyboard copies the current
 * text into three letter slots, hides the text and opens the keyboard with this object as the
 * receiver. Typed characters fill up to three initials and backspace removes the last one. Done
 * hides the slots, writes the initials padded with '-' back into the text and refreshes the
 * customization screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SetChallengerName : GobKeyboardInput {

	public SpriteText text;

	public SpriteText[] inits;

	private List<char> initials;

	public ChallengesCustomizationScreen customizationScreen;
	
	void Awake() {
		Clear();
	}

	public void Clear()
	{
		initials = new List<char>();
		foreach (SpriteText letter in inits)
		{
			letter.renderer.enabled = false;
		}
	}

	void SetEditData()
	{
		for (int i = 0; i < 3; i++)
		{
			if (i < initials.Count)
			{
				inits[i].Color = Color.white;
				inits[i].Text = string.Empty + initials[i];
			}
			else
			{
				// Unfilled slots show a dimmed '-' placeholder.
				inits[i].Color = new Color(0.75f,0.75f,0.75f,0.75f);
				inits[i].Text = "-";
			}
		}
	}

	public override void RecieveInput(char data) {
		// A fourth character is dropped, but the slots still refresh.
		if (initials.Count < 3)
		{
			initials.Add(data);
		}
		SetEditData();
	
	}

	public override void Backspace() {
		if (initials.Count > 0)
		{
			initials.RemoveAt(initials.Count - 1 );
		}
		SetEditData();
	}

	public override void Done() {
		foreach (SpriteText letter in inits)
		{
			letter.renderer.enabled = false;
		}
		text.renderer.enabled = true;
		text.Text = Build();
		customizationScreen.UpdateChallengerInfo();
	}

	string Build()
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < 3; i++)
		{
			if (i < initials.Count)
			{
				builder.Append(initials[i]);
			}
			else
			{
				builder.Append('-');
			}
		}
		return builder.ToString();
	}

	public void ShowKeyboard()
	{
		for (int i = 0; i < 3; i++)
		{
			SpriteText letter = inits[i];
			// Needs text to hold at least three characters; the slots show them, but initials is
			// not refilled from them.
			letter.Text = string.Empty + text.Text[i];
			letter.renderer.enabled = true;
		}
		text.renderer.enabled = false;
		GoBKeyboard.GetGoBKeyboard().Show(this);
	}
}
