/*
 * Declares the UI_Gameover root plus a restart button and three text names, and passes all five
 * names to Install in Awake.
 */
using UnityEngine;

public class UI_GameoverBase : IUIWidget
{
    public const string UI_Gameover = "UI_Gameover";
	public const string Btn_restart = "Btn_restart";
	public const string Txt_Gameover = "Txt_Gameover";
	public const string Txt_Currentscore = "Txt_Currentscore";
	public const string Txt_Score = "Txt_Score";

	protected virtual void Awake()
    {
        Install(UI_Gameover, Btn_restart, Txt_Gameover, Txt_Currentscore, Txt_Score);
	}

}
