/// <summary>
/// The four screens, with implicit values 0 through 3 in order.
/// </summary>
public enum ScreenType
{
	CUT_SCREEN,
	TITLE_SCREEN,
	RANKING_SCREEN,
	PLAYGAME_SCREEN
};
